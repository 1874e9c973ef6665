/*
 * Runs one rewards phase of the round summary: it loads the phase view for the configured phase
 * type and tier, shows it, waits for the view to signal that rewards may appear, and then lists
 * this phase's rewards inside the view. Cancellation is checked at three points. Before view
 * creation it leads to DoExit. After view creation it leads to DoFinish, and a view that was
 * created anyway is disposed first. Only a view that survives both checks is handed to StateView,
 * which then keeps it. The rewards shown come from Parameters.RewardsToDisplay, not from the
 * rewards passed to the base state.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary
{
    internal class CatchAndFirePhaseState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        #region Fields

        private readonly Parameters _parameters;
        private readonly ICatchAndFireViewsFactory _viewsFactory;
        /// <summary>
        /// Builds the rewards-list command from the state's view and the round summary context; it
        /// is invoked once per entry.
        /// </summary>
        private readonly Func<IRoundSummaryView, Room.Round.Common.RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        #endregion


        #region Constructors

        public CatchAndFirePhaseState(
            Parameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            ICatchAndFireViewsFactory viewsFactory,
            Func<IRoundSummaryView, Room.Round.Common.RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc) :
            base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        #endregion


        #region Properties

        public override int Order => 31;

        #endregion


        #region Methods

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Cancellation during base entry exits before any view is requested.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewCreationResult = await _viewsFactory.CreateSummaryPhaseViewAsync(_parameters.Type, _parameters.TierId, CancellationToken);
            if (viewCreationResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var view = viewCreationResult.Result;
            // Cancellation may arrive while creation was awaited; the view is not yet owned by
            // StateView, so it is disposed here.
            if (CancellationToken.IsCancellationRequested)
            {
                ((IDisposable)view).Dispose();
                DoFinish();
                return;
            }

            StateView.SetView(view);
            StateView.Static();

            var showRewardsCommand = _createShowRewardsListsCommandFunc.Invoke(View, RoundSummaryContext);
            var showStateTask = Task.CompletedTask;
            // The wait is built before the flow starts ShowAsync, so the ReadyToShowRewards event
            // raised by the show animation falls inside the wait.
            var waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
                e => view.ReadyToShowRewards += e,
                e => view.ReadyToShowRewards -= e, CancellationToken);

            // Steps run in order: start the show animation without awaiting it, wait for the ready
            // event, list the rewards while the animation may still be playing, then await the
            // animation itself.
            await new Flow(CancellationToken, "ShowPhaseStateFlow")
                .WithVoid(() => showStateTask = view.ShowAsync())
                .WithTask(() => waitReadyToShowRewardsEventTask)
                .WithTask(() => showRewardsCommand.ExecuteAsync(view.RewardsListPlaceholder, _parameters.RewardsToDisplay, FramePulse, RoundSummaryShowRewardsCommandConfig.Default, CancellationToken))
                .WithTask(() => showStateTask)
                .Run();

            DoExit();
        }

        #endregion


        #region Types

        /// <summary>
        /// Passes an empty reward array to the base parameters; this phase's rewards travel
        /// separately in RewardsToDisplay.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int TierId;
            public readonly CatchAndFirePhaseStateTypes Type;
            public readonly System.Collections.Generic.IReadOnlyCollection<RewardModel> RewardsToDisplay;

            public Parameters(
                int tierId,
                CatchAndFirePhaseStateTypes type,
                System.Collections.Generic.IReadOnlyCollection<RewardModel> rewardsToDisplay) :
                base(Array<RewardModel>.Empty)
            {
                TierId = tierId;
                Type = type;
                RewardsToDisplay = rewardsToDisplay;
            }
        }

        #endregion
    }
}
