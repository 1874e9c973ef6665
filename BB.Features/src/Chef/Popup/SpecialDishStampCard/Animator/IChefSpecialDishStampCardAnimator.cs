/*
 * Plays the stamp card cooking and milestone-completion animation sequences; each is awaitable and
 * takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Animator
{
    internal interface IChefSpecialDishStampCardAnimator
    {
        Task PlayCookingAnimationAsync(CancellationToken token);

        Task PlayMilestoneCompletionAsync(CancellationToken token);
    }
}
