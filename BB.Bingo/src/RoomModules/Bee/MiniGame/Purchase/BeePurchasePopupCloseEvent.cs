/*
 * Event with no data, dispatched to end the bee purchase flow.
 */
using BB.Controllers;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
    internal class BeePurchasePopupCloseEvent : IEvent
    {
    }
}
