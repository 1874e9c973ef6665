/*
 * Declares discount animations driven by a mode index and an array of per-mode discounts, which
 * can be shown, updated or hidden directly.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;

    using Monosyne.Actions.Interval;

    public interface IModeSelectorCardDiscountComponent {
        void ShowDiscountAnimation(int modeIndex, ModeDiscountModel[] modeDiscounts);

        void UpdateDiscountAnimation(int modeIndex, ModeDiscountModel[] modeDiscounts);

        void HideDiscountAnimation();

        /// <summary>
        /// Both getters return an interval action instead of playing it, so the caller decides when
        /// and in what sequence it runs.
        /// </summary>
        AbstractIntervalAction GetDeactivateModesStarsAnimation();

        AbstractIntervalAction GetActivateModesStarsAnimation();
    }
}
