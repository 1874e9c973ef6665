/*
 * Declares an internal async fly animation for a tile reward view that takes the minigame view,
 * the current tile index and a cancellation token.
 */
using BB.Features.Dice.Common.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Actions.CollectTileRewards
{
    internal interface ITileRewardAnimator
    {
        Task AnimateFlyAsync(
            IMinigameView view,
            IAnimRewardView animRewardView,
            int currentTileIndex,
            CancellationToken token);
    }
}
