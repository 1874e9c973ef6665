/*
 * Milestone strip of the stamp card. SetData applies the current progress and a milestone model,
 * milestone views are added at given positions, and awaitable calls animate the progress bar, the
 * bar completion at a milestone position, the milestone flight and the reward display. The
 * progress animations take the new progress value and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Features.Views.Components;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Milestones
{
    internal interface IChefSpecialDishMilestonesComponent
    {
        IRewardsComponent MilestoneRewardComponent { get; }

        void SetData(int currentProgress, ChefSpecialDishMilestoneModel milestones);

        void AddMilestoneView(IChefSpecialDishMilestoneView view, int position);

        Task PlayProgressBarAnimationAsync(int newProgress, CancellationToken token);

        Task PlayProgressBarCompletionAsync(int newProgress, int milestonePosition, CancellationToken token);

        Task PlayFlyingAnimationAsync(int positionId);

        Task ShowMilestoneRewardsAsync();
    }
}
