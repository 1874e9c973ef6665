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
    }
}
