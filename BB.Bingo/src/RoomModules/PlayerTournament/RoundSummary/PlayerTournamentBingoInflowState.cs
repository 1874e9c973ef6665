/*
 * Runs the tournament's bingo-inflow summary as a state. It claims the round's ranks, loads the
 * animation view and the reward item view, then plays one flow in the frame. Every await is
 * followed by a token check that leaves through DoExit, so a cancel at any step ends the state
 * without showing the rest. The reward item is built from the context's rank rewards and the
 * state's rewards. The summary model is passed to the tournament rewards animation at its start
 * and at its finish.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.MonosyneExt.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    /// <summary>
    /// The round summary of a bingo-inflow tournament: shows the room ranks (the rank state is
    /// skipped for such rounds), then flies the round's reward item into the tournament panel and
    /// counts the points up.
    /// </summary>
    internal class PlayerTournamentBingoInflowState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly PlayerTournamentStateParameters _parameters;
        private readonly IPlayerTournamentViewsFactory _viewsFactory;
        private readonly IPlayerTournamentBingoInflowAnimationFactory _animationFactory;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;

        public PlayerTournamentBingoInflowState(
            PlayerTournamentStateParameters parameters,
            IUiFactory uiFactory,
            IPlayerTournamentViewsFactory viewsFactory,
            IPlayerTournamentBingoInflowAnimationFactory animationFactory,
            IRoundSummaryRewardsFacade rewardsFacade,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _animationFactory = animationFactory;
            _rewardsFacade = rewardsFacade;
        }

        /// <summary>
        /// Sorts after the items state's 35. The factory yields only one of the two states per
        /// round.
        /// </summary>
        public override int Order => 44;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // Taken from the facade before any view loads. Each claimed rank's Amount is passed on
            // as a place for ShowRanksAsync.
            var ranksPlaces = _rewardsFacade.ClaimRanks().Select(r => r.Amount).ToArray();
            var viewResult = await _viewsFactory.CreateBingoInflowRoundSummaryAnimationViewAsync(CancellationToken);
            if (viewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var view = viewResult.Result;
            var rewardItemResult = await _viewsFactory.CreateBingoInflowRoundSummaryRewardItemViewAsync(
                RoundSummaryContext.RanksRewards, _parameters.Rewards, CancellationToken);
            if (rewardItemResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var rewardItem = rewardItemResult.Result;
            StateView.SetView(view);
            // The tasks run in the order added: frame, feature, ranks, item, rewards animation
            // start, flight, rank rewards hidden, rewards animation finish.
            await new Flow(CancellationToken, "PlayerTournamentBingoInflowFlow")
                .WithTask(() => StateView.ShowAsync())
                .WithTask(() => view.ShowFeatureAsync())
                .WithTask(() => view.ShowRanksAsync(ranksPlaces))
                .WithTask(() => rewardItem.ShowAsync())
                .WithTask(() => view.StartTournamentRewardsAnimationAsync(_parameters.Summary))
                .WithTask(async () =>
                {
                    // The fly action is built only when its turn comes, so its config loads after
                    // the item is on screen. It runs on the item content's own frame pulse.
                    var flyAction = await _animationFactory.CreateTournamentRewardFlyActionAsync(
                        View, rewardItem, view, CancellationToken);
                    await rewardItem.Content.StartActionAsync(flyAction, rewardItem.Content.GetFramePulse(),
                        CancellationToken);
                })
                .WithTask(() => view.HideRankRewardsAsync())
                .WithTask(() => view.FinishTournamentRewardsAnimationAsync(_parameters.Summary))
                .Run();

            // The reward item is disposed once the flow ends, before the state exits.
            rewardItem.Dispose();
            DoExit();
        }
    }
}
