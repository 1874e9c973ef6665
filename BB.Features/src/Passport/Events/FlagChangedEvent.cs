/*
 * Event carrying a newly chosen flag, recorded by PassportController.
 */
using BB.Controllers;

namespace BB.Features.Passport.Events
{
    public class FlagChangedEvent : IEvent
    {
        public readonly string Flag;

        public FlagChangedEvent(string flag)
        {
            Flag = flag;
        }
    }
}
