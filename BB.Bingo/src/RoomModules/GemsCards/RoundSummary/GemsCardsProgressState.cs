/*
 * A round-summary step that shows gems collected in the round. On entering it gets the gems
 * summary view, fills it with the round's count and the balance, and places it in the frame. It
 * then shows the frame, plays the gem-increase action, pauses, and exits. If view creation is
 * cancelled, the state finishes without showing anything. On exiting it hides the frame before the
 * base exit runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.GemsCards.RoundSummary.Views;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.GemsCards.RoundSummary
{
    public class GemsCardsProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Pause in milliseconds after the increase action and before DoExit, so the final balance
        /// stays visible for one second.
        /// </summary>
        private const int DelayBeforeHidingMs = 1000;

        private readonly GemsCardsProgressStateParameters _parameters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        private IGemsCardsSummaryView _modView;

        public GemsCardsProgressState(GemsCardsProgressStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IModsSummaryViewFactory modsSummaryViewFactory)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }

        public override int Order => 15;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            var createViewResult =
                await _modsSummaryViewFactory.GetSummaryViewAsync<IGemsCardsSummaryView>(BingoModifiers.GemsCards, CancellationToken);

            // Cancelled view creation ends the state through DoFinish, and the flow below never
            // runs.
            if (createViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }
            
            _modView = createViewResult.Result;
            _modView.SetValues(_parameters.CollectedItemsInRound, _parameters.Balance);
            
            StateView.SetView(_modView);

            // The frame show, the gem-increase action and the pause all run in one Flow bound to
            // the state's CancellationToken. DoExit is reached only after Run completes.
            await new Flow(CancellationToken, $"{nameof(GemsCardsProgressState)} Flow")
                .WithTask(StateView.ShowAsync)
                .WithTask(() => _modView.GetIncreaseGemsAction().StartActionAsync(FramePulse, CancellationToken))
                .WithTask(() => GameTimer.Wait(DelayBeforeHidingMs, FramePulse, CancellationToken))
                .Run();

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // The frame is hidden before the base exit logic runs.
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }
    }
}
