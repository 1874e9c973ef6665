/*
 * A summary state that shows nothing of its own. It runs the base entering step with the rewards
 * from its parameters and the collect-item handlers, then exits.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary
{
    internal class WomenSoccerRewardsDispatcherState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        public WomenSoccerRewardsDispatcherState(RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters, uiFactory, itemsHandlers) { }

        public override int Order => 57;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            // DoExit runs only after the base entering step has finished.
            DoExit();
        }
    }
}
