/*
 * Pairs a bundle discount with the price after it and a free-round label flag, passing the sale
 * and free-round values straight through from the wrapped discount.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models
{
    internal class SelectCardBundleDiscountModel
    {
        public SelectCardBundleDiscountModel(BundleDiscount bundleDiscount, int newPrice, bool isFreeRoundLabel)
        {
            BundleDiscount = bundleDiscount;
            NewPrice = newPrice;
            IsFreeRoundLabel = isFreeRoundLabel;
        }

        public BundleDiscount BundleDiscount { get; }
        public bool IsSale => BundleDiscount.IsSale;
        public bool IsFreeRound => BundleDiscount.IsFreeRound;
        public int Sale => BundleDiscount.Sale;
        public bool IsFreeRoundLabel { get; }
        public int NewPrice { get; }

        /// <summary>
        /// Neutral instance: a discount built with false, false and 0, a price of 0 and no
        /// free-round label.
        /// </summary>
        public static SelectCardBundleDiscountModel GetSelectCardBundleDiscountModel() => new SelectCardBundleDiscountModel(new BundleDiscount(false, false, 0), 0, false);
    }
}
