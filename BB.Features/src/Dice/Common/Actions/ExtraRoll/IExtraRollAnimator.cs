/*
 * Declares internal start and stop calls for the extra roll animation. Start needs the extra dice
 * view, the roll result and the current tile index, while stop needs only the minigame view. Both
 * take a token.
 */
using BB.Features.Dice.Common.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Actions.ExtraRoll
{
    internal interface IExtraRollAnimator
    {
        Task StartExtraRollAnimationAsync(
            IMinigameView view,
            IThrowingExtraDiceView diceView,
            int rollResult,
            int currentTileIndex,
            CancellationToken token);

        Task StopExtraRollAnimationAsync(IMinigameView view, CancellationToken token);
    }
}
