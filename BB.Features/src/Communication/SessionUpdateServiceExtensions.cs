using System.Threading;
using BB.Controllers;
using BB.Features.Communication.User;

namespace BB.Features.Communication
{
    public static class SessionUpdateServiceExtensions
    {
        /// <summary>
        /// The legacy map panel's form (restart:): a running loop ignores Start, so restart stops it first and the
        /// new trigger is checked at once.
        /// </summary>
        public static void Start(this ISessionUpdateService service, IViewContext viewContext, CancellationToken cancellationToken,
            CheckUpdatesTriggerSource triggerSource, bool restart, bool checkServerCompromised = false)
        {
            if (restart)
            {
                service.Stop();
            }

            service.Start(viewContext, cancellationToken, triggerSource, checkServerCompromised: checkServerCompromised);
        }
    }
}
