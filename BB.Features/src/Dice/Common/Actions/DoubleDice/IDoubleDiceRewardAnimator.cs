/*
 * Declares an internal async fly animation for the double dice reward view over the minigame view
 * that can be cancelled by token.
 */
using BB.Features.Dice.Common.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Actions.DoubleDice
{
    internal interface IDoubleDiceRewardAnimator
    {
        Task AnimateFlyAsync(
            IFlyAnimRewardView animView,
            IMinigameView view,
            CancellationToken token);
    }
}
