/*
 * One round summary step for a single grand milestone. On entry the base entering logic runs
 * first, then the grand-milestone view for the mode is loaded and placed in the frame view. A flow
 * then starts the view's show transition, waits for its ReadyToShowRewards signal, shows this
 * milestone's rewards list inside the view, and waits for the show transition to finish before
 * exiting. When cancellation comes before the load, the state exits. When it comes during or right
 * after the load, the state finishes, disposing any view it loaded but did not hand to the frame.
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
    internal class PlainTrailGrandMilestoneRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IPlainTrailViewsFactory _plainTrailViewsFactory;
        /// <summary>
        /// Called each time rewards are shown, building a fresh list command from the summary view
        /// and context.
        /// </summary>
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand>
            _createShowRewardsListsCommandFunc;

        public PlainTrailGrandMilestoneRewardsState(Parameters parameters, IUiFactory uiFactory,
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
        /// Order value 52 sits between the milestones state's 51 and the dispatcher state's 53.
        /// </summary>
        public override int Order => 52;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Cancellation here, before any view exists, leads to DoExit, while the later
            // cancellation paths lead to DoFinish.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewCreationOperation = await _plainTrailViewsFactory.CreateSummaryGrandMilestoneRewardsViewAsync(
                _parameters.ModeIndex, CancellationToken);
            if (viewCreationOperation.IsCancelled)
            {
                DoFinish();
                return;
            }

            var grandRewardView = viewCreationOperation.Result;
            // The view can arrive after cancellation; it is disposed here because it was never
            // passed to the frame view.
            if (CancellationToken.IsCancellationRequested)
            {
                grandRewardView.Dispose();
                DoFinish();
                return;
            }

            var view = StateView;

            view.SetView(grandRewardView);
            view.Static();

            // The starting value keeps the variable assigned for the last flow step's lambda; the
            // first step replaces it with the real show task.
            var showStateTask = Task.CompletedTask;

            // The wait is set up before the flow starts the show transition, so the scene's
            // "show_rewards" signal cannot fire unobserved.
            var waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
                action => grandRewardView.ReadyToShowRewards += action,
                action => grandRewardView.ReadyToShowRewards -= action,
                CancellationToken);

            // The show transition is started but not awaited in the first step, so the rewards
            // list can appear partway through it; the last step then awaits it.
            await new Flow(CancellationToken, "ShowGrandMilestoneRewardsFlow")
                .WithVoid(() => showStateTask = grandRewardView.ShowAsync())
                .WithTask(() => waitReadyToShowRewardsEventTask)
                .WithTask(() => ShowGrandRewardsAsync(grandRewardView))
                .WithTask(() => showStateTask)
                .Run();

            DoExit();
        }


        private Task ShowGrandRewardsAsync(IPlainTrailSummaryGrandMilestoneRewardsView grandRewardsView)
        {
            // The rewards list is filled into the grand view's placeholder with this milestone's
            // rewards and the default show config.
            var command = _createShowRewardsListsCommandFunc(View, RoundSummaryContext);

            return command.ExecuteAsync(grandRewardsView.RewardsListPlaceholder, _parameters.ShowingRewards,
                FramePulse, RoundSummaryShowRewardsCommandConfig.Default, CancellationToken);
        }


        /// <summary>
        /// The base parameters get an empty reward array, and the rewards to display are held
        /// separately in ShowingRewards.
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
