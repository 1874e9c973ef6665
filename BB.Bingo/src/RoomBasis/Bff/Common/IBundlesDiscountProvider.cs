/*
 * Builds bundle discount info for a given mode model.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;

namespace BB.Bingo.RoomBasis.Bff.Common
{
    internal interface IBundlesDiscountProvider
    {
        BundlesDiscountsInfo GetBundlesDiscountsInfo(ModeModel mode);
    }
}
