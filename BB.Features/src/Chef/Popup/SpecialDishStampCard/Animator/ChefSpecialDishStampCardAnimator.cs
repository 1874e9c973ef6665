/*
 * Sequences stamp card animations from the shared animation provider into named Flow runs that
 * stop with the given token: a short cooking run and a longer milestone completion run.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Animator
{
    internal class ChefSpecialDishStampCardAnimator : IChefSpecialDishStampCardAnimator
    {
        private readonly IChefSpecialDishStampCardAnimationProvider _animationProvider;

        public ChefSpecialDishStampCardAnimator(IChefSpecialDishStampCardAnimationProvider animationProvider)
        {
            _animationProvider = animationProvider;
        }

        public Task PlayCookingAnimationAsync(CancellationToken token)
        {
            return new Flow(token, $"{nameof(PlayCookingAnimationAsync)}Flow")
                .WithTask(_animationProvider.PlayCheckmarkAnimation)
                .WithTask(_animationProvider.PlayProgressBarAnimation)
                .Run();
        }

        public Task PlayMilestoneCompletionAsync(CancellationToken token)
        {
            return new Flow(token, $"{nameof(PlayMilestoneCompletionAsync)}Flow")
                .WithTask(_animationProvider.PlayCheckmarkAnimation)
                .WithTask(_animationProvider.PlayProgressBarCompletionAnimation)
                .WithTask(_animationProvider.ShowCongratulationPopup)
                .WithTasks(() => new[] { _animationProvider.PlayMilestoneFlyingAnimation(), _animationProvider.ShowMilestoneRewards() })
                .Run();
        }
    }
}
