using System.Linq;

namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    /// <summary>
    /// Represents all bundles discounts in specific mode.
    /// </summary>
    internal class BundlesDiscountsInfo
    {
        /// <summary>
        /// Bundle discounts in this mode.
        /// </summary>
        public BundleDiscount[] BundleDiscounts;

        public static BundlesDiscountsInfo GetDefaultDiscountInfo(ModeModel mode)
        {
            // Repeat reuses one instance for every slot; this is harmless because BundleDiscount
            // is immutable.
            return new BundlesDiscountsInfo
            {
                BundleDiscounts = Enumerable.Repeat(BundleDiscount.GetBundleDiscount(), mode.Bundles.Length).ToArray()
            };
        }
    }
}
