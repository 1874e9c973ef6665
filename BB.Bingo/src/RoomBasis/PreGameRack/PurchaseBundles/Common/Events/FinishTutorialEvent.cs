/*
 * Data-free event with a private constructor, used only through its shared Default instance.
 */
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events
{
    internal class FinishTutorialEvent : IEvent
    {
        private FinishTutorialEvent()
        {
        }

        public static readonly IEvent Default = new FinishTutorialEvent();
    }
}
