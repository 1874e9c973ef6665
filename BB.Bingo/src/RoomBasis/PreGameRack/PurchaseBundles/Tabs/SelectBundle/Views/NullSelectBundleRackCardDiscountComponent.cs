using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    /// <summary>
    /// No-op glow source; the zero-length actions complete at once when run in a sequence.
    /// </summary>
    internal class NullSelectBundleRackCardDiscountComponent : ISelectBundleRackCardDiscountComponent
    {
        public void HideDiscountAnimation()
        {
        }

        public AbstractIntervalAction GetUpdatedGlowStates(CardDiscountBundleModel[] bundleDiscounts)
        {
            return new EmptyIntervalAction(0);
        }

        public AbstractIntervalAction GetUpdatedGlowAnimations(CardDiscountBundleModel[] bundleDiscounts)
        {
            return new EmptyIntervalAction(0);
        }
    }
}
