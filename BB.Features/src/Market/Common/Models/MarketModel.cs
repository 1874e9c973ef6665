/*
 * Snapshot of one market: its id, offers, promotions and elite feature models, plus a settable
 * flag for the replaced-offer tutorial. Lookups scan the arrays in order and return the first
 * match or null.
 */
using System.Linq;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Market.Common.Models.Promotions;

namespace BB.Features.Market.Common.Models
{
    internal class MarketModel
    {
        public readonly int MarketId;
        public readonly MarketOfferModel[] Offers;
        public readonly MarketPromotionModel[] Promotions;
        public readonly FeatureModel[] EliteFeatures;

        public MarketModel(
            int marketId,
            MarketOfferModel[] offers,
            MarketPromotionModel[] promotions,
            FeatureModel[] eliteFeatures,
            bool showReplacedOfferTutorial
        )
        {
            MarketId = marketId;
            Offers = offers;
            Promotions = promotions;
            EliteFeatures = eliteFeatures;
            ShowReplacedOfferTutorial = showReplacedOfferTutorial;
        }

        public bool ShowReplacedOfferTutorial { get; set; }

        /// <summary>
        /// First promotion whose IsActive holds, in array order; null when none is active or
        /// Promotions is empty.
        /// </summary>
        public MarketPromotionModel ActivePromotion
        {
            get { return Promotions.FirstOrDefault(p => p.IsActive); }
        }

        /// <summary>
        /// Null when no offer has that number; with duplicate numbers the earliest one in Offers
        /// wins.
        /// </summary>
        public MarketOfferModel GetOffer(int offerNumber)
        {
            return Offers.FirstOrDefault(o => o.OfferNumber == offerNumber);
        }
    }
}
