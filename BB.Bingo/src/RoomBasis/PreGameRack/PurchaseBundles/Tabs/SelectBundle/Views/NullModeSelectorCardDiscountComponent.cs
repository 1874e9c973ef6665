using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    public class NullModeSelectorCardDiscountComponent : IModeSelectorCardDiscountComponent
    {
        public void ShowDiscountAnimation(int modeIndex, ModeDiscountModel[] modeDiscounts)
        {
        }

        public void UpdateDiscountAnimation(int modeIndex, ModeDiscountModel[] modeDiscounts)
        {
        }

        public void HideDiscountAnimation()
        {
        }

        public AbstractIntervalAction GetDeactivateModesStarsAnimation()
        {
            return new EmptyIntervalAction(0);
        }

        public AbstractIntervalAction GetActivateModesStarsAnimation()
        {
            return new EmptyIntervalAction(0);
        }
    }
}
