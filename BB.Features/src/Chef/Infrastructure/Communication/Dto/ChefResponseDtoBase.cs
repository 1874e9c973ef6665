/*
 * Abstract base for chef responses that return the full chef state: tier, hourly chest, restaurant
 * progress and config, gifting limits, leaderboard, garden, mission, trading offer, golden pantry
 * and features. The maintenance flag and status come from ChefStatusResponseDtoBase. Subclasses
 * such as CollectPantryPassesIngredientsResponseDto add nothing and reuse this shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Chef.Infrastructure.Communication.Dto.Garden;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal abstract class ChefResponseDtoBase : ChefStatusResponseDtoBase, IDataEnumerator<FeatureDto>, INeedTimestamp
    {
        public TierDto tier;
        public ChefTiersHourlyChestDto hourlyChest;
        public ChefTiersExtraDishRewardDto extraDishReward;
        public UserRestaurantDto restaurant;
        public RestaurantConfigDto restaurantConfig;
        public ChefConfigDto chefConfig;
        public GiftingLimitationsDto giftingLimitations;
        public ChefLeaderBoardConfigDto leaderBoard;
        public ChefGardenStatusDto gardenStatus;
        public ChefMissionDto mission;
        public ChefTradeOfferDto tradingOffer;
        public ChefGardenWateringDto watering;
        public FeatureDto[] features;
        public ChefGoldenPantryDto goldenPantry;
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Returns the features array, or an empty sequence when it is null, so callers can iterate
        /// without a null check.
        /// </summary>
        public IEnumerable<FeatureDto> Enumerate()
        {
            return features ?? Enumerable.Empty<FeatureDto>();
        }
    }
}
