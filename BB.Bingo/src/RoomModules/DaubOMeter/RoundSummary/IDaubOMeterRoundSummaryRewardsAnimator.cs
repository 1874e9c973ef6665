/*
 * Animates a reward flying in the round summary, using the summary view, the round context and the
 * shared rewards table parameters. The token allows cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Features.Models.Rewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.DaubOMeter.Common;

namespace BB.Bingo.RoomModules.DaubOMeter.RoundSummary
{
    internal interface IDaubOMeterRoundSummaryRewardsAnimator
    {
        Task PlayAccuredFlyRewardAnimationAsync(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, DaubOMeterRewardsTableParameters paramenters, CancellationToken token);
    }
}
