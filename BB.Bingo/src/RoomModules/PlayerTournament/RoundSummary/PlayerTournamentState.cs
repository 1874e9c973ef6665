/*
 * A round-summary step that loads the tournament animation view and one reward icon per summary
 * item. It then shows the frame and plays the win animation with the summary and the icons. Token
 * checks after the base entry and after the view load leave through DoExit before anything is
 * shown.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using Core.Utils;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    /// <summary>
    /// Shows the round's tournament points: the item icons, the points won and the new total and
    /// rank.
    /// </summary>
    internal class PlayerTournamentState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly PlayerTournamentStateParameters _parameters;
        private readonly IPlayerTournamentViewsFactory _viewsFactory;

        public PlayerTournamentState(
            PlayerTournamentStateParameters parameters,
            IUiFactory uiFactory,
            IPlayerTournamentViewsFactory viewsFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
        }

        public override int Order => 35;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewResult = await _viewsFactory.CreateRoundSummaryAnimationViewAsync(CancellationToken);
            if (viewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // All icon loads start together, one per summary item, and are awaited as a group.
            var iconResults = await Task.WhenAll(_parameters.Summary.Items.Select(item =>
                _viewsFactory.CreateRewardIconViewAsync(item.Type, CancellationToken)));
            // Icons whose load did not complete are dropped, so the array can be shorter than
            // Summary.Items: three items with one cancelled load give two icons.
            var iconViews = iconResults.Where(r => r.IsCompleted).Select(r => r.Result).ToArray();

            var view = viewResult.Result;
            StateView.SetView(view);
            // The frame is shown first, then the win animation runs under the state's token.
            await new Flow(CancellationToken, "PlayerTournamentFlow")
                .WithTask(() => StateView.ShowAsync())
                .WithTask(() => view.ShowWinAnimationAsync(_parameters.Summary, iconViews, CancellationToken))
                .Run();

            DoExit();
        }
    }
}
