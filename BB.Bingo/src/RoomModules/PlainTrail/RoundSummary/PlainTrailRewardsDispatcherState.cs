/*
 * Round summary state with Order 53, after the milestone states, that runs the base entering logic
 * and then exits at once. The rewards to dispatch reach it only through the base parameters given
 * by the factory.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;

namespace BB.Bingo.RoomModules.PlainTrail.RoundSummary
{
    internal class PlainTrailRewardsDispatcherState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        public PlainTrailRewardsDispatcherState(RoundSummaryStateParameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters, uiFactory, itemsHandlers)
        {
        }

        public override int Order => 53;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // No view of its own is loaded; exit follows directly after the base work finishes.
            DoExit();
        }
    }
}
