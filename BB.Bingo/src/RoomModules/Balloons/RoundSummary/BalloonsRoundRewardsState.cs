/*
 * Round-summary state that shows the Balloons rewards screen. On entry it builds the Balloons
 * summary view, puts it in the frame, plays its show animation, and fills its reward list once the
 * view signals it is ready. Cancellation at any await point leads straight to DoExit, and every
 * completed or cancelled path ends by calling DoExit. The Parameters object carries the rewards to
 * display separately from the rewards passed to the base for dispatch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomModules.Balloons.Common;
using BB.Bingo.RoomModules.Balloons.RoundSummary.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.Balloons.RoundSummary
{
    internal class BalloonsRoundRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IBalloonsViewsFactory _balloonsViewsFactory;
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        public BalloonsRoundRewardsState(
            Parameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IBalloonsViewsFactory viewsFactory,
            Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc) :
            base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _balloonsViewsFactory = viewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        public override int Order => 2;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // The base entry may finish after cancellation; exiting here avoids building a view
            // that would never be shown.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var result = await _balloonsViewsFactory.CreateRoundSummaryViewAsync(CancellationToken);

            // A view can finish loading just as the token is cancelled, so a completed result is
            // disposed rather than left behind before exiting.
            if (result.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                DoExit();
                return;
            }

            var balloonsRoundRewardsView = result.Result;

            StateView.SetView(balloonsRoundRewardsView);
            StateView.Static();

            await ShowRoundRewardsAsync(balloonsRoundRewardsView);

            DoExit();
        }

        private Task ShowRoundRewardsAsync(IBalloonsRoundRewardsView balloonsRoundRewardsView)
        {
            // The command is built from this state's View and context; the Balloons view only
            // supplies the placeholder the list is written into.
            var showRewardsCommand = _createShowRewardsListsCommandFunc.Invoke(View, RoundSummaryContext);

            // The event subscription is set up before ShowAsync starts, so a ReadyToShowRewards
            // raised during the show animation is still caught.
            var waitReadyToShowRewardsEventTask =
                TaskUtils.FromEventSafe(action => balloonsRoundRewardsView.ReadyToShowRewards += action,
                    action => balloonsRoundRewardsView.ReadyToShowRewards -= action,
                    CancellationToken);

            var showStateTask = balloonsRoundRewardsView.ShowAsync();

            // Flow receives the tasks in this order: the ready signal, the reward list built into
            // RewardsListPlaceholder from RoundRewardViews, then the show animation that is
            // already running.
            return new Flow(CancellationToken, "BalloonsRoundRewardsFlow")
                .WithTask(() => waitReadyToShowRewardsEventTask)
                .WithTask(() => showRewardsCommand.ExecuteAsync(balloonsRoundRewardsView.RewardsListPlaceholder,
                    _parameters.RoundRewardViews, FramePulse, RoundSummaryShowRewardsCommandConfig.Default,
                    CancellationToken))
                .WithTask(() => showStateTask)
                .Run();
        }

        public class Parameters : RoundSummaryStateParameters
        {
            /// <summary>
            /// Rewards listed on screen, kept apart from the dispatch list that the base
            /// constructor receives.
            /// </summary>
            public readonly IReadOnlyCollection<RewardModel> RoundRewardViews;

            public Parameters(
                IReadOnlyCollection<RewardModel> roundRewardViews,
                IReadOnlyCollection<RewardModel> rewardsToDispatch) :
                base(rewardsToDispatch)
            {
                RoundRewardViews = roundRewardViews;
            }
        }
    }
}
