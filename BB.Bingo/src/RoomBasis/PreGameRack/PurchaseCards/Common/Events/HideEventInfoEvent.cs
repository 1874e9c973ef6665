/*
 * A stateless signal event with one shared instance, Default, because the constructor is private.
 */
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Events
{
    internal class HideEventInfoEvent : IEvent
    {
        public static readonly IEvent Default = new HideEventInfoEvent();

        private HideEventInfoEvent()
        {
        }
    }
}
