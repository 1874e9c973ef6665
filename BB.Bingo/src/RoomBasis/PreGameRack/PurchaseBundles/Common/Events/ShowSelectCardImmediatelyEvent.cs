/*
 * Event without data; the private constructor means callers can only use the shared Default
 * instance.
 */
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events
{
    internal class ShowSelectCardImmediatelyEvent : IEvent
    {
        private ShowSelectCardImmediatelyEvent()
        {
        }

        public static readonly IEvent Default = new ShowSelectCardImmediatelyEvent();
    }
}
