/*
 * Event that carries a GiftCenterError to listeners; the error is fixed at construction.
 */
using BB.Controllers;

namespace BB.Features.GiftCenter.Events
{
    public class GiftCenterErrorOccurredEvent : IEvent
    {
        public readonly GiftCenterError Error;

        public GiftCenterErrorOccurredEvent(GiftCenterError error)
        {
            Error = error;
        }
    }
}
