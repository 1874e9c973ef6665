/*
 * Rewards display with a settable expanding direction, filled from an ordered read-only list of
 * reward view description holders.
 */
using System.Collections.Generic;

using Monosyne;

namespace BB.Features.Views.Components
{
    public interface IRewardsComponent
    {
        Direction RewardsExpandingDirection { get; set; }

        void SetViewsWithDescriptions(IReadOnlyList<RewardViewDescriptionHolder> rewardViewDescriptions);
    }
}
