/*
 * Extends the partial round summary view with an awaitable animation taking progress items, won
 * points and total points.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.MetaChallenge.RoundSummary
{
    internal interface IMetaChallengeSummaryAnimView : IRoundSummaryPartialView
    {
        Task ShowWinRewardsAsync(IReadOnlyCollection<MetaChallengeProgressItemModel> items, int winPoints, int totalPoints);
    }
}
