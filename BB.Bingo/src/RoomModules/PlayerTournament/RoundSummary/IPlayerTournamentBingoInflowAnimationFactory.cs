/*
 * Builds the action that flies a tournament reward from its item view into the tournament summary
 * view on the round summary screen. The action is created asynchronously, and creation can be
 * cancelled through the token.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views;

using Monosyne.Actions;

using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    internal interface IPlayerTournamentBingoInflowAnimationFactory
    {
        Task<AbstractAction> CreateTournamentRewardFlyActionAsync(
            IRoundSummaryView view,
            ITournamentRewardItemView rewardView,
            IPlayerTournamentBingoInflowSummaryAnimView tournamentsView,
            CancellationToken token);
    }
}
