/*
 * Round-summary state that shows the PickCrab rewards screen. After the base entering logic, it
 * loads the PickCrab summary view through the mods view factory and places it in the frame view.
 * It then runs the frame's show animation and the view's reward display in one Flow. It exits the
 * state on every path, including cancellation at each await.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Models;
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.PickCrab.RoundSummary
{
    internal class PickCrabState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly PickCrabStateParameters _parameters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        
        private IPickCrabSummaryView _modView;

        public PickCrabState(PickCrabStateParameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IModsSummaryViewFactory modsSummaryViewFactory)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }

        /// <summary>
        /// Fixed order value of 40 for this state.
        /// </summary>
        public override int Order => 40;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Cancellation is checked after each await; the state still calls DoExit so the
            // summary state machine can move on.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewResult = await _modsSummaryViewFactory
                .GetSummaryViewAsync<IPickCrabSummaryView>(
                    BingoModifiers.PickCrabNormal, CancellationToken);

            if (viewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                // A view that finished loading before cancellation was noticed is disposed here,
                // since it will never be shown.
                viewResult.DisposeIfCompleted();
                DoExit();
                return;
            }
            
            _modView = viewResult.Result;
            StateView.SetView(_modView);

            // The Flow is bound to the state's cancellation token; the reward display receives the
            // items and symbol counts prepared by PickCrabStatesFactory.
            await new Flow(CancellationToken, "PickCrabState Flow")
                .WithTask(StateView.ShowAsync)
                .WithTask(() => _modView.ShowWinRewardsAsync(_parameters.Items, 
                    _parameters.WonSymbols, _parameters.TotalSymbols))
                .Run();

            DoExit();
        }
    }
}
