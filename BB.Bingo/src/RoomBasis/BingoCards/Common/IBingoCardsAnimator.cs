/*
 * Shows the rewards of the bingo cards on a round summary view, given its context, a frame pulse,
 * the rewards and a double XP flag. It is async and cancellable.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Bingo.RoomBasis.BingoCards.Common;

internal interface IBingoCardsAnimator {
    Task ShowBingoCardsRewardsAsync(
        IRoundSummaryView roundSummaryView,
        RoundSummaryContext context,
        IFramePulse framePulse,
        IReadOnlyCollection<RewardModel> rewards,
        bool doubleXp,
        CancellationToken token);
}
