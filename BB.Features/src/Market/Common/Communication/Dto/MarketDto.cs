/*
 * Serializable shapes of a market as the server sends it: offers with reward and price views, plus
 * behaviors and promotions that are each tagged by a type string with a data object.
 * MarketConverter turns these into market models.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Market.Common.Communication.Dto {
    internal class MarketDto {
        public int marketId;
        public MarketOfferDto[] offers;
        public MarketPromotionDto[] promotions;
        public FeatureDto[] eliteFeatures;
        public bool showReplacedOfferTutorial;
    }
    
    internal class MarketOfferBehaviorDataDto {
        public bool isLocked;
        public int currentCount;
        public int totalCount;
        /// <summary>
        /// For a prePurchase behavior, MarketConverter reads this as the number of the offer the
        /// behavior points to.
        /// </summary>
        public int offerNumber;
        public int rotationNumber;
        public MarketHiddenOfferDto[] hiddenOffers;
    }

    internal class MarketHiddenOfferDto {
        public RewardDto[] rewardViews;
    }

    internal class MarketOfferBehaviorDto {
        /// <summary>
        /// Matched against fixed strings in MarketConverter; any unrecognized value makes the
        /// conversion throw.
        /// </summary>
        public string type;
        public MarketOfferBehaviorDataDto data;
    }

    internal class MarketOfferDto {
        public int offerNumber;
        public int tileSize;
        public string purchasePopupType;
        public RewardDto[] rewardViews;
        public RewardDto[] priceViews;
        public MarketOfferBehaviorDto[] behaviors;
        public MarketPromotionDto[] promotions;
        public string hash;
    }

    internal class MarketPromotionDataDto {
        public string promoUuid;
        /// <summary>
        /// Null means the promotion has no end date; MarketConverter calls ToDateTime only when a
        /// value is present.
        /// </summary>
        public long? endDate;
        public int percentage;
        public bool isShown;
        public RewardDto[] priceViews;
    }

    internal class MarketPromotionDto {
        /// <summary>
        /// Either "takeOrLeavePriceDiscount" or "timeLimitedPriceDiscount"; any other value throws
        /// during conversion.
        /// </summary>
        public string type;
        public MarketPromotionDataDto data;
    }
}
