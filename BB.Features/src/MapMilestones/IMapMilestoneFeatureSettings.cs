using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Features.MapMilestones
{
    /// <summary>
    /// The order in which reward types are shown.
    /// </summary>
    public interface IMapMilestoneFeatureSettings
    {
        IReadOnlyList<RewardType> RewardTypeDisplaySequence { get; }
        /// <summary>
        /// On when the dynamic config's "map_milestones:enabled" is set; the map tutorial adds the feature's tooltips then.
        /// </summary>
        bool IsFeatureActive { get; }
    }
}
