/*
 * A milestone item view that also exposes a rewards component for its progression rewards.
 */
using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    internal interface IMilestoneItemWithRewardsView : IMilestoneItemView
    {
        IRewardsComponent ProgressionRewardsComponent { get; }
    }
}
