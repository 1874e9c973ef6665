/*
 * Internal contract that hands out a view's IRewardsComponent through one read-only property.
 */
using BB.Features.Views.Components;

namespace BB.Features.Utils.Showing.Views
{
    internal interface IRewardComponentView
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
