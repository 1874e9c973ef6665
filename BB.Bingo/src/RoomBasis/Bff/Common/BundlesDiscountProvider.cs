/*
 * Returns the default discount info for any mode: one entry per bundle, each with no sale, no free
 * round and 0%.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;

namespace BB.Bingo.RoomBasis.Bff.Common
{
    /// <summary>
    /// Provides bundles discount functionality.
    /// </summary>
    internal class BundlesDiscountProvider : IBundlesDiscountProvider
    {
        /// <inheritdoc cref="IBundlesDiscountProvider.GetBundlesDiscountsInfo"/>
        public BundlesDiscountsInfo GetBundlesDiscountsInfo(ModeModel mode)
        {
            return BundlesDiscountsInfo.GetDefaultDiscountInfo(mode);
        }
    }
}
