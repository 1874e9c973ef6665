/*
 * Holds the per-bundle discount models as one settable array.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models
{
    internal class SelectCardBundleDiscountsModel
    {
        public SelectCardBundleDiscountModel[] BundleDiscounts { get; set; }
    }
}
