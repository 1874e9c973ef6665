/*
 * Does no work of its own: on entering, it runs the base entry logic with the parameters it was
 * given and exits at once. The factory creates it with RoundSummaryStateParameters.Empty and
 * yields it first, so any effect it has comes from the base state's handling of entry.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary
{
    internal class CatchAndFireRewardsDispatcherState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        #region Constructors

        public CatchAndFireRewardsDispatcherState(
            RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers) :
            base(parameters, uiFactory, itemsHandlers)
        {
        }

        #endregion


        #region Properties

        public override int Order => 32;

        #endregion


        #region Methods

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            DoExit();
        }

        #endregion
    }
}
