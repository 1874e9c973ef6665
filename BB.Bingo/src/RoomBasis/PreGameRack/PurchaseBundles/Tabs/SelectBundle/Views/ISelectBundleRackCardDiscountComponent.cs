/*
 * Declares hiding of the discount animation and two builders that turn per-bundle discount models
 * into interval actions, one for glow states and one for glow animations.
 */
using BB.Bingo.RoomModules.CardDiscount.Common.Models;

using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    internal interface ISelectBundleRackCardDiscountComponent {
        void HideDiscountAnimation();

        AbstractIntervalAction GetUpdatedGlowStates(CardDiscountBundleModel[] bundleDiscounts);

        AbstractIntervalAction GetUpdatedGlowAnimations(CardDiscountBundleModel[] bundleDiscounts);
    }
}
