/*
 * Round summary state with no view work of its own: it runs the base entering logic and then exits
 * at once, passing its parameters and handlers straight to the base class.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary
{
    internal class StoryTrailRewardsDispatcherState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        public StoryTrailRewardsDispatcherState(
            RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(parameters, uiFactory, itemsHandlers)
        {
        }

        /// <summary>
        /// 61 is above the 59 used by StoryTrailQuestState.
        /// </summary>
        public override int Order => 61;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();    
            
            DoExit();
        }
    }
}
