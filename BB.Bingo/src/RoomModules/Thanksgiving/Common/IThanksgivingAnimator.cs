/*
 * Runs the Thanksgiving round summary reward fly animations in two variants. Both take main and
 * additional reward lists, config, round summary view and context, a frame pulse and a
 * cancellation token.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    internal interface IThanksgivingAnimator
    {
        /// <summary>
        /// Ordinal variant; it is given the summary progress view.
        /// </summary>
        Task FlySummaryOrdinalRewardsAsync(IReadOnlyList<RewardModel> mainRewards, IReadOnlyList<RewardModel> additionalRewards, ThanksgivingConfig config, IThanksgivingSummaryProgressView progressView, IRoundSummaryView roundSummaryView, RoundSummaryContext roundSummaryContext, IFramePulse framePulse, CancellationToken token);
        /// <summary>
        /// Row variant; it is given the grand milestone rewards view instead of the progress view.
        /// </summary>
        Task FlySummaryRowRewardsAsync(IReadOnlyList<RewardModel> mainRewards, IReadOnlyList<RewardModel> additionalRewards, ThanksgivingConfig config, IThanksgivingSummaryGrandMilestoneRewardsView grandRewardsView, IRoundSummaryView roundSummaryView, RoundSummaryContext roundSummaryContext, IFramePulse framePulse, CancellationToken token);
    }
}
