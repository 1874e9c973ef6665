/*
 * Immutable description of one market offer as built by the converter: its number, tile size,
 * reward views, price, promotions, per-offer discounts and popup style.
 */
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame.Market.Models.Discounts;
using BB.Features.SaveUpGame.Market.Models.Promotions;
using JetBrains.Annotations;

namespace BB.Features.SaveUpGame.Market.Models
{
    internal class SaveUpMarketOfferModel
    {
        /// <summary>
        /// Key for the lookups in SaveUpMarketModel and for the offer number sent with a purchase.
        /// </summary>
        public readonly int OfferNumber;
        /// <summary>
        /// Tile size from the server. The market view sums its offer views' tile sizes and divides
        /// by ShelfSize to pick each view's shelf.
        /// </summary>
        public readonly int TileSize;
        [NotNull] public readonly RewardModel[] RewardViews;
        /// <summary>
        /// Regular cost; GetPriceByOfferNumber reads only the first entry's amount.
        /// </summary>
        [NotNull] public readonly RewardModel[] Price;
        /// <summary>
        /// Promotion subclasses built from the server's behaviors list; tell them apart by Type.
        /// </summary>
        [NotNull] public readonly SaveUpMarketPromotionBase[] Attributes;
        [NotNull] public readonly SaveUpMarketOfferDiscountModel[] Discounts;
        public readonly PurchasePopupType PurchasePopupType;

        public SaveUpMarketOfferModel(int offerNumber,
                                      int tileSize,
                                      [NotNull] RewardModel[] rewardViews,
                                      [NotNull] RewardModel[] price,
                                      [NotNull] SaveUpMarketPromotionBase[] attributes,
                                      [NotNull] SaveUpMarketOfferDiscountModel[] discounts,
                                      PurchasePopupType purchasePopupType)
        {
            OfferNumber = offerNumber;
            TileSize = tileSize;
            RewardViews = rewardViews;
            Price = price;
            Attributes = attributes;
            Discounts = discounts;
            PurchasePopupType = purchasePopupType;
        }
    }
}
