/*
 * Round summary step that shows the rewards of the regular milestones reached in a round. After
 * the base entering logic, it loads the milestones view for the mode and puts it in the frame
 * view. A flow then starts the show transition, waits for the view's ReadyToShowRewards, fills the
 * rewards list, and awaits the transition's end before the state exits. Cancellation seen before
 * loading makes the state exit. Cancellation of the load, or after it, makes the state finish, and
 * a view already loaded is disposed first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core.Utils;

namespace BB.Bingo.RoomModules.PlainTrail.RoundSummary
{
    internal class PlainTrailMilestonesRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IPlainTrailViewsFactory _plainTrailViewsFactory;
        /// <summary>
        /// Invoked per display to get a list command bound to the current summary view and context.
        /// </summary>
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand>
            _createShowRewardsListsCommandFunc;

        public PlainTrailMilestonesRewardsState(Parameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IPlainTrailViewsFactory plainTrailViewsFactory,
            Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand>
                createShowRewardsListsCommandFunc) : base(
            parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _plainTrailViewsFactory = plainTrailViewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        /// <summary>
        /// Order value 51, the lowest of the three PlainTrail summary states.
        /// </summary>
        public override int Order => 51;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewCreationOperation =
                await _plainTrailViewsFactory.CreateSummaryMilestonesRewardsViewAsync(_parameters.ModeIndex,
                    CancellationToken);
            // A cancelled load leaves nothing to dispose, so the state only finishes.
            if (viewCreationOperation.IsCancelled)
            {
                DoFinish();
                return;
            }

            var rewardsView = viewCreationOperation.Result;
            // The view is disposed here because cancellation came before it was given to the frame
            // view.
            if (CancellationToken.IsCancellationRequested)
            {
                rewardsView.Dispose();
                DoFinish();
                return;
            }

            var view = StateView;

            view.SetView(rewardsView);
            view.Static();

            // Kept assigned so the final step's lambda compiles; the flow's first step stores the
            // real show task in it.
            var showStateTask = Task.CompletedTask;

            // The listener is attached before the show transition starts, so a "show_rewards"
            // event raised early is still caught.
            var waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
                action => rewardsView.ReadyToShowRewards += action,
                action => rewardsView.ReadyToShowRewards -= action,
                CancellationToken);

            // Starting the show without awaiting it lets the rewards list run during the
            // transition; the final step waits for the transition.
            await new Flow(CancellationToken, "ShowMilestonesRewardsFlow")
                .WithVoid(() => showStateTask = rewardsView.ShowAsync())
                .WithTask(() => waitReadyToShowRewardsEventTask)
                .WithTask(() => ShowMilestonesRewardsAsync(rewardsView))
                .WithTask(() => showStateTask)
                .Run();

            DoExit();
        }


        private Task ShowMilestonesRewardsAsync(IPlainTrailSummaryMilestonesRewardsView rewardsView)
        {
            // The command places ShowingRewards into the view's rewards placeholder using
            // FramePulse and the default config.
            var command = _createShowRewardsListsCommandFunc(View, RoundSummaryContext);

            return command.ExecuteAsync(rewardsView.RewardsListPlaceholder, _parameters.ShowingRewards,
                FramePulse, RoundSummaryShowRewardsCommandConfig.Default, CancellationToken);
        }


        /// <summary>
        /// The reward array passed to the base is empty, and the milestone rewards to show are
        /// carried in ShowingRewards.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int ModeIndex;
            public readonly IReadOnlyList<RewardModel> ShowingRewards;

            public Parameters(int modeIndex, IReadOnlyList<RewardModel> showingRewards) : base(Array.Empty<RewardModel>())
            {
                ModeIndex = modeIndex;
                ShowingRewards = showingRewards;
            }
        }
    }
}
