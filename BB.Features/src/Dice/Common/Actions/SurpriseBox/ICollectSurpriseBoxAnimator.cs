/*
 * Declares an internal async fly animation for a surprise box reward view from the current tile,
 * with a bool that says whether the reward is credits.
 */
using BB.Features.Dice.Common.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Actions.SurpriseBox
{
    internal interface ICollectSurpriseBoxAnimator
    {
        Task AnimateFlyAsync(
            IMinigameView view,
            ISurpriseBoxAnimRewardView animRewardView,
            int currentTileIndex,
            bool isCreditsReward,
            CancellationToken token);
    }
}
