/*
 * Builds fly actions that move Gacha rewards onto the round summary screen. Each method returns a
 * Monosyne action instead of an awaitable animation, so the caller decides when to run it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.Gacha.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary
{
    interface IGachaRoundSummaryAnimator
    {
        AbstractAction GetBigRewardFlyAction(RewardModel reward, IContentView rewardView, AbstractNode from, IRoundSummaryView roundSummaryView, RoundSummaryContext context);

        /// <summary>
        /// Unlike the big-reward variant, which builds synchronously from a start node, this one
        /// builds its action asynchronously. It also takes an amount view and a cancellation token,
        /// so the build can be cancelled before the action exists.
        /// </summary>
        Task<AbstractAction> GetRewardFlyActionAsync(IGachaRewardSummaryView gachaRewardSummaryView, RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, IGachaRewardAmountView rewardAmountView, CancellationToken cancellationToken);
    }
}
