/*
 * Converts objective transfer objects into MapMilestoneObjectiveModel. Every reward goes through
 * RewardDataConverter into a new array, and the tier string becomes an enum. The string-to-tier
 * parser here is also used when converting a whole milestone.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;

namespace BB.Features.MapMilestones.Models
{
    public static class MapMilestoneObjectiveDtoExtensions
    {
        private const string BronzeType = "bronze";
        private const string SilverType = "silver";
        private const string GoldType = "gold";

        /// <summary>
        /// position_progress becomes RequiredProgress. The rewards are materialised once at
        /// conversion time, so later changes to the transfer object's list are not seen.
        /// </summary>
        public static MapMilestoneObjectiveModel ToModel(this MapMilestoneObjectiveDto @this) =>
            new MapMilestoneObjectiveModel(
                @this.objective_id,
                @this.position_progress,
                @this.type.ToObjectiveType(),
                System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(@this.rewards, x => RewardDataConverter.ToModel(x))),
                @this.is_collected,
                @this.is_viewed
            );

        /// <summary>
        /// Case-sensitive: "Gold", an empty string or null all give Undefined.
        /// </summary>
        public static MapMilestoneObjectiveType ToObjectiveType(this string type)
        {
            switch (type)
            {
                case BronzeType: return MapMilestoneObjectiveType.Bronze;
                case SilverType: return MapMilestoneObjectiveType.Silver;
                case GoldType: return MapMilestoneObjectiveType.Gold;
                default: return MapMilestoneObjectiveType.Undefined;
            }
        }
    }
}
