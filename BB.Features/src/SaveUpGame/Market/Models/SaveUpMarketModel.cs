/*
 * Immutable snapshot of one market: its id, its offers and its market-wide discounts, with lookups
 * by offer number.
 */
using System.Linq;
using BB.Features.SaveUpGame.Market.Models.Discounts;
using JetBrains.Annotations;

namespace BB.Features.SaveUpGame.Market.Models
{
    internal class SaveUpMarketModel
    {
        public readonly int MarketId;
        public readonly SaveUpMarketOfferModel[] Offers;
        public readonly SaveUpMarketDiscountModel[] Discounts;

        public SaveUpMarketModel(int marketId,
                                 [NotNull] SaveUpMarketOfferModel[] offers,
                                 [NotNull] SaveUpMarketDiscountModel[] discounts)
        {
            MarketId = marketId;
            Offers = offers;
            Discounts = discounts;
        }

        /// <summary>
        /// Single throws unless exactly one offer has this number. The result is the first price
        /// entry's Amount cast to int, so later entries are ignored and an empty Price throws.
        /// </summary>
        public int GetPriceByOfferNumber(int offerNumber)
        {
            return (int)Offers.Single(o => o.OfferNumber == offerNumber).Price.First().Amount;
        }

        /// <summary>
        /// Uses the same Single lookup, so a missing or duplicated offer number throws.
        /// </summary>
        public PurchasePopupType GetPopupTypeByOfferNumber(int offerNumber)
        {
            return Offers.Single(o => o.OfferNumber == offerNumber).PurchasePopupType;
        }
    }
}
