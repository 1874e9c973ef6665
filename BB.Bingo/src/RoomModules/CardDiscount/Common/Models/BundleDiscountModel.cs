/*
 * Holds one purchase bundle's discount details: bundle id, card amount, discount, free flag and
 * glow flag. The constructor sets each readonly field once, and nothing changes afterwards.
 */
namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    class BundleDiscountModel
    {
        public readonly int BundleId;
        public readonly int CardAmount;
        public readonly int Discount;
        public readonly bool IsFree;
        public readonly bool ShowGlow;

        public BundleDiscountModel(int bundleId, int cardAmount, int discount, bool isFree, bool showGlow)
        {
            BundleId = bundleId;
            CardAmount = cardAmount;
            Discount = discount;
            IsFree = isFree;
            ShowGlow = showGlow;
        }
    }
}
