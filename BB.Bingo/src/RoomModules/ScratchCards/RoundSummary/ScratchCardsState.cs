/*
 * Round-summary step that shows the scratch-card results. On entering, it runs the base entry and
 * loads the scratch-card summary view through the mods view factory. It then places that view in
 * the frame view, fills it from its parameters and plays it. The cancellation exits and normal
 * completion all end with DoExit, so each return path leaves the state the same way.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Controllers;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.ScratchCards.RoundSummary
{
    internal class ScratchCardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly ScratchCardsStateParameters _parameters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        private IScratchCardsSummaryAnimView _modView;

        public ScratchCardsState(
            ScratchCardsStateParameters parameters,
            IUiFactory uiFactory,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }

        public override int Order => 34;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Checked after the base entry, so a summary cancelled meanwhile skips loading the
            // view altogether.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewResult = await _modsSummaryViewFactory
                .GetSummaryViewAsync<IScratchCardsSummaryAnimView>(BingoModifiers.ScratchCardsNormal,
                    CancellationToken);
            // Loading can end cancelled through the result or through the token during the await.
            // Both cases exit before the view is touched.
            if (viewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            _modView = viewResult.Result;
            StateView.SetView(_modView);

            // Total before this round, shown as the old value. For example, TotalPoints 500 and
            // TotalWonPoints 120 give 380.
            var oldTotalPoints = _parameters.TotalPoints - _parameters.TotalWonPoints;

            // The flow runs its steps in order under the state's token. The frame is shown first,
            // then the texts are filled, then the summary animation is played, chosen by the
            // number of items.
            await new Flow(CancellationToken, "ScratchCardsStateFlow")
                .WithTask(StateView.ShowAsync)
                .WithVoid(()=> _modView.Init(_parameters.TotalWonPoints, _parameters.TotalPoints, oldTotalPoints,
                    _parameters.ItemsModels))
                .WithTask(()=> _modView.ShowAsync(_parameters.ItemsModels.Length))
                .Run();
            
            DoExit();
        }
    }
}
