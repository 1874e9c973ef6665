/*
 * Declares an internal async dice roll animation for a minigame view and a roll result that can be
 * cancelled by token.
 */
using BB.Features.Dice.Common.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Animators
{
    internal interface IDiceRollAnimator
    {
        Task AnimateAsync(
            IMinigameView view,
            int rollResult,
            CancellationToken token);
    }
}
