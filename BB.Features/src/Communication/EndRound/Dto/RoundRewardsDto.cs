/*
 * End-of-round payload that ProcessRoundResponse extends. It carries rewards, chests, features,
 * tournaments, city progress, city modules and chef tips.
 */
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.EndRound.Dto
{
    public class RoundRewardsDto
    {
        public string round_id;
        public string refund_id;
        /// <summary>
        /// Each inner array holds one group of rewards. ProcessRoundResponse flattens all of them
        /// in order.
        /// </summary>
        public RewardDto[][] chests;
        public int playerTurnInLevel;
        public FeatureDto[] features;
        public RewardDto[] rewards;
        public TournamentsDto tournaments;
        /// <summary>
        /// A server "[]" or a JSON null becomes an empty dictionary here instead of a
        /// deserialization error or null. The initializer also covers an absent field.
        /// </summary>
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<int, CityProgressDto> city_progress = new Dictionary<int, CityProgressDto>();
        public CityModuleDto city_modules;
        public ChefExternalTipDto tip;
        public ChefExternalTipDto[] tips;
        public ReachLevelInfoDto reach_level_info;
    }
}
