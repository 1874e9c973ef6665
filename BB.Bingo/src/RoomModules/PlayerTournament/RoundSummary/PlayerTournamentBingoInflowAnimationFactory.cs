/*
 * Builds the reward item's fly action but does not start it; the caller runs it. The timing config
 * is loaded through the views factory. A sequence then moves the item container onto the panel's
 * reward placeholder, waits for the amount to fade out and fades the container.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    /// <summary>
    /// The reward item's flight into the tournament panel, timed by the inflow animation config:
    /// the item flies to the panel's reward placeholder, then its amount fades out.
    /// </summary>
    internal class PlayerTournamentBingoInflowAnimationFactory : IPlayerTournamentBingoInflowAnimationFactory
    {
        private readonly IPlayerTournamentViewsFactory _viewsFactory;

        public PlayerTournamentBingoInflowAnimationFactory(IPlayerTournamentViewsFactory viewsFactory)
        {
            _viewsFactory = viewsFactory;
        }

        public async Task<AbstractAction> CreateTournamentRewardFlyActionAsync(IRoundSummaryView view,
            ITournamentRewardItemView rewardView, IPlayerTournamentBingoInflowSummaryAnimView tournamentsView,
            CancellationToken token)
        {
            var configResult = await _viewsFactory.GetBingoInflowAnimationConfigAsync(token);
            // Any load that does not complete, a cancelled one included, falls back to a new
            // default config, so the method always returns an action.
            var config = configResult.IsCompleted ? configResult.Result : new PlayerTournamentBingoInflowAnimationConfig();

            return new Sequence(
                new MoveFromToObjectAction(rewardView.ItemContainerNode, rewardView.ItemContainerNode,
                        tournamentsView.PanelRewardPlaceholder)
                    .WithDuration(config.FlyDurationMs),
                new FuncIntervalAction(() => rewardView.FadeOutAmountAsync(), true),
                new FadeOutAction(rewardView.ItemContainerNode, config.FadeOutDurationMs));
        }
    }
}
