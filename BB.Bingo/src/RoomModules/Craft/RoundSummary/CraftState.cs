/*
 * Round-summary state that shows the Craft rewards won in a round. On entering, it obtains the
 * Craft summary view for the CraftNormal modifier and places it in the shared summary frame. It
 * then shows the frame and the win rewards, using the items and symbol counts from
 * CraftStateParameters, and exits. Every path, including cancellation at each await, ends in
 * DoExit.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Craft.Common.Models;
using BB.Bingo.RoomModules.Craft.RoundSummary.Views;
using Core.Utils;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Craft.RoundSummary
{
    internal class CraftState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly CraftStateParameters _parameters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;

        private ICraftSummaryView _modView;

        public override int Order => 39;

        public CraftState(CraftStateParameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IModsSummaryViewFactory modsSummaryViewFactory)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }
        
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewResult = await _modsSummaryViewFactory.GetSummaryViewAsync<ICraftSummaryView>(Room.Common.Mods.BingoModifiers.CraftNormal, CancellationToken);
            // A cancelled view request yields no view, so the state only exits.
            if (viewResult.IsCancelled)
            {
                DoExit();
                return;
            }
            _modView = viewResult.Result;

            // Cancellation can still arrive after the view was created. The view is not yet
            // attached to the frame, so this state disposes it itself.
            if (CancellationToken.IsCancellationRequested)
            {
                _modView.Dispose();
                DoExit();
                return;
            }

            StateView.SetView(_modView);

            // Both tasks run as one Flow under the state's cancellation token, and the state exits
            // once Run completes.
            await new Flow(CancellationToken, "CraftState Flow")
                .WithTask(() => StateView.ShowAsync())
                .WithTask(() => _modView.ShowWinRewardsAsync(_parameters.Items, _parameters.WonSymbols, _parameters.TotalSymbols))
                .Run();

            DoExit();
        }
    }
}
