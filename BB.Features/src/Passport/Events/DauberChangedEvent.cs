/*
 * Event carrying a newly chosen dauber and its colour id, applied together by PassportController.
 */
using BB.Controllers;

namespace BB.Features.Passport.Events
{
    public class DauberChangedEvent : IEvent
    {
        public readonly int DauberId;
        public readonly int DauberColorId;

        public DauberChangedEvent(int dauberId, int dauberColorId)
        {
            DauberId = dauberId;
            DauberColorId = dauberColorId;
        }
    }
}
