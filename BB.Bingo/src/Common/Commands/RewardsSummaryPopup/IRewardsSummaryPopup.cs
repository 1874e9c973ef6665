/*
 * Cancellable popup view with a Unit result that exposes its frame pulse and a rewards component.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Bingo.Common.Commands.RewardsSummaryPopup
{
    internal interface IRewardsSummaryPopup : IContentViewWithResult<Unit>, ICancallable
    {
        IFramePulse FramePulse { get; }
        IRewardsComponent RewardsComponent { get; }
    }
}
