/*
 * Shows how many race moves the round earned. It builds a moves view for the selected mode and
 * move count, places it in the frame, and plays its show then hide states in a Flow before
 * exiting. If the view load is cancelled, the state ends through DoFinish. On exit, the frame is
 * hidden before the base exit logic runs.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary
{
    internal class HorseRaceProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IHorseRaceViewsFactory _viewsFactory;
        
        public HorseRaceProgressState(
            Parameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IHorseRaceViewsFactory viewsFactory) : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
        }
        
        /// <summary>
        /// The factory passes 46 here, one below the milestone state's 47.
        /// </summary>
        public override int Order => _parameters.Order;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
         
            var movesViewResult = await _viewsFactory.CreateSummaryMovesViewAsync(_parameters.Mode, _parameters.Moves, CancellationToken);
            // Without a view there is nothing to animate, so the state finishes and skips the flow
            // and DoExit.
            if (movesViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var movesView = movesViewResult.Result;
            StateView.SetView(movesView);
            StateView.Static();
            
            // Show and hide are both awaited inside one flow under the state's token. DoExit
            // follows only after the flow's task completes.
            await new Flow(CancellationToken, "HorseRaceProgressState")
                .WithTask(movesView.ShowAsync)
                .WithTask(movesView.HideAsync)
                .Run();
            
            DoExit();
        }
        
        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            
            await base.OnExitingAsync();
        }

        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int Order;
            public readonly int Moves;
            public readonly int Mode;
            
            /// <summary>
            /// Passes an empty reward array to the base because this state only displays a move
            /// count and carries no rewards of its own.
            /// </summary>
            public Parameters(int order, int moves, int mode) : base(global::Monosyne.Utils.EmptyArray<RewardModel>.Instance)
            {
                Order = order;
                Moves = moves;
                Mode = mode;
            }
        }
    }
}
