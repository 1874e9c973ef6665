/*
 * Runs two awaitable popup animations. The credits animation goes from the current to the next
 * tier progress on a frame pulse and takes no cancellation token. The completion animation is for
 * the next tier and can be stopped by token. RewardAmountIncreaseStarted marks when the reward
 * count-up begins.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar.Components
{
    using Monosyne;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.DiceMetaChallange.Infrastructure.Models;
    using BB.Features.Views.Components;

    public interface ITierCompletePopupComponent
    {
        event Action RewardAmountIncreaseStarted;

        IRewardsComponent RewardsComponent { get; }

        Task ShowCreditsAnimationAsync(TiersProgressModel currentTiersProgressModel, TiersProgressModel nextTiersProgressModel, IFramePulse framePulse);

        Task ShowCompleteAnimationAsync(TiersProgressModel nextTiersProgressModel, CancellationToken stopToken);
    }
}
