/*
 * Reads the map milestone settings from dynamic config once, at construction: the enabled flag and
 * the ordered reward type display sequence, copied into a list.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using DynamicConfig;

namespace BB.Features.MapMilestones.Infrastructure
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class MapMilestoneFeatureSettings : IMapMilestoneFeatureSettings
    {
        private const string RewardDisplayOrderPath = "map_milestones:reward_type_display_sequence";

        public MapMilestoneFeatureSettings(IDynamicConfig dynamicConfig)
        {
            RewardTypeDisplaySequence =
                dynamicConfig.GetArrayOf<RewardType>(RewardDisplayOrderPath).ToList();
            IsFeatureActive = dynamicConfig.Get<bool>("map_milestones:enabled");
        }

        /// <summary>
        /// Set only in the constructor, so the value is fixed for the object's lifetime.
        /// </summary>
        public IReadOnlyList<RewardType> RewardTypeDisplaySequence { get; }

        public bool IsFeatureActive { get; }
    }
}
