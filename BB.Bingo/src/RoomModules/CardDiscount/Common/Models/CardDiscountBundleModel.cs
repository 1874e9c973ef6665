/*
 * Holds one bundle's discount settings as converted from the server: the discount amount, whether
 * the bundle is free, whether it shows a glow, and the mode's shared discount context.
 */
namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    internal class CardDiscountBundleModel
    {
        public readonly int Discount;
        public readonly bool IsFree;
        public readonly bool ShowGlow;
        public readonly BundleDiscountContextModel BundleDiscountContext;

        public CardDiscountBundleModel(int discount, bool isFree, bool showGlow, BundleDiscountContextModel bundleDiscountContext)
        {
            Discount = discount;
            IsFree = isFree;
            ShowGlow = showGlow;
            BundleDiscountContext = bundleDiscountContext;
        }
    }
}
