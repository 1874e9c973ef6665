/*
 * Event carrying no data; the private constructor leaves Default as its one instance.
 */
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events
{
    internal class ShowRoomInfoEvent : IEvent
    {
        private ShowRoomInfoEvent()
        {
        }

        public static readonly IEvent Default = new ShowRoomInfoEvent();
    }
}
