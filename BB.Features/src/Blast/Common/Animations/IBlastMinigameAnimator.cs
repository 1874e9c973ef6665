/*
 * Awaitable animations on the Blast minigame popup: moving an extra pick or a reward from a cell,
 * and shaking bushes. Each takes a cancellation token, and only the extra pick and bush animations
 * also read a BlastMinigameAnimationConfig.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Blast.Common.Minigame;
using BB.Features.Blast.Common.Minigame.Components;
using BB.Features.Blast.Common.Minigame.Views;

namespace BB.Features.Blast.Common.Animations
{
    internal interface IBlastMinigameAnimator
    {
        Task MoveExtraPickAsync(ICellComponent cellComponent, IBlastMinigamePopupView minigamePopupView, BlastMinigameAnimationConfig config, CancellationToken cancellationToken);
        Task ShakeBushesAsync(IBlastMinigamePopupView minigamePopupView, BlastMinigameAnimationConfig config, CancellationToken cancellationToken);
        Task MoveRewardAsync(ICellComponent cellComponent, IBlastMinigamePopupView minigamePopupView, CancellationToken cancellationToken);
    }
}
