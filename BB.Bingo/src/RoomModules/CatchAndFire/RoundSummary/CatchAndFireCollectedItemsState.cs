/*
 * Round summary state that shows the Catch and Fire collected-item count inside the summary frame.
 * Its Parameters carry the item count and a mode index, and they pass an empty reward list to the
 * base state. On entering, it creates the view through the views factory, sets the mode and count,
 * places the view in the frame, awaits ShowAsync and then exits. A cancellation before the view
 * reaches the frame ends the state without showing anything.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary
{
    internal class CatchAndFireCollectedItemsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        #region Defenition

        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int CollectedItemsCount;
            public readonly int ModeIndex;

            public Parameters(int collectedItemsCount, 
                              int modeIndex) : base(Array<RewardModel>.Empty)
            {
                CollectedItemsCount = collectedItemsCount;
                ModeIndex = modeIndex;
            }
        }

        #endregion
        
        #region Members
        
        private readonly Parameters _parameters;
        private readonly ICatchAndFireViewsFactory _viewsFactory;

        #endregion
        
        #region Constructors

        public CatchAndFireCollectedItemsState(Parameters parameters, 
                                               IUiFactory uiFactory, 
                                               IRoundSummaryCollectItemsHandler[] itemsHandlers,
                                               ICatchAndFireViewsFactory viewsFactory) : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
        }

        #endregion

        #region RoundSummaryState

        public override int Order => (int) RoundSummaryStatesOrder.Swap;
            
        protected override async System.Threading.Tasks.Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            // A cancellation during the base entering step exits before any view is created.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            var viewsResult = await _viewsFactory.CreateSummaryCollectedItemsViewAsync(CancellationToken);
            // A cancelled factory result finishes the state rather than exiting it.
            if (viewsResult.IsCancelled)
            {
                DoFinish();
                return;
            }
            var collectedItemsView = viewsResult.Result;
            
            if (CancellationToken.IsCancellationRequested)
            {
                // The view exists but has not been handed to StateView yet, so it is disposed here
                // before finishing.
                collectedItemsView.Dispose();
                DoFinish();
                return;
            }
            
            // The mode is set before the count, and both values come directly from the parameters.
            collectedItemsView.SetMode(_parameters.ModeIndex);
            collectedItemsView.SetCollectedItemsCount(_parameters.CollectedItemsCount);

            // Once the view is handed to StateView, this method no longer disposes it, even on
            // later paths.
            StateView.SetView(collectedItemsView);
            StateView.Static();

            await collectedItemsView.ShowAsync();
            
            DoExit();
        }
            
        #endregion
    }
}
