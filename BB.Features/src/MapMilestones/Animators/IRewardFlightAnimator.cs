using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.Views;
using System;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Animators
{
    /// <summary>
    /// Flies one reward from an objective view to a collectible widget.
    /// </summary>
    public interface IRewardFlightAnimator
    {
        /// <summary>
        /// Raised with the flight's context when the reward reaches the destination view.
        /// </summary>
        event Action<IAnimationContext> WidgetReached;

        Task PlayAsync(RewardModel rewardModel, IMapMilestoneObjectiveView objectiveView, ICollectibleView destinationView, IAnimationContext context);
    }
}
