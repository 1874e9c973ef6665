/*
 * Provides three shared event instances, each carrying one RestartMode. The constructor is
 * private, so these fields are the only instances.
 */
using BB.Controllers;

namespace BB.Features.Restart
{
    public class RestartEvent: IEvent
    {
        public static readonly IEvent Restart = new RestartEvent(RestartMode.Restart);
        
        public static readonly IEvent RestartAndLogin = new RestartEvent(RestartMode.RestartAndLogin);
        
        public static readonly IEvent Exit = new RestartEvent(RestartMode.Exit);

        public readonly RestartMode Mode;

        private RestartEvent(RestartMode mode)
        {
            Mode = mode;
        }
    }
}
