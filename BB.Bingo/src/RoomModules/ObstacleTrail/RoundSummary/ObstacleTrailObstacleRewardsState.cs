/*
 * Shows the obstacle rewards step of the round summary. It creates the obstacle rewards view and
 * puts it into the frame in static mode. It then starts the view's show animation, waits for the
 * view's ReadyToShowRewards event, plays the obstacle reward list through the shared show-rewards
 * command, and waits for the animation to end before exiting. Unlike the level state it sets no
 * level number. Its Order of 63 places it between the collected tools state (62) and the level
 * rewards state (64).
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
using Core.Utils;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary
{
    [UsedImplicitly]
    internal class ObstacleTrailObstacleRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        public ObstacleTrailObstacleRewardsState(Parameters parameters,
                                                 IUiFactory uiFactory,
                                                 IRoundSummaryCollectItemsHandler[] itemsHandlers,
                                                 IObstacleTrailViewsFactory obstacleTrailViewsFactory,
                                                 Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _obstacleTrailViewsFactory = obstacleTrailViewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        public override int Order => 63;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // A state already dead after base entry exits without creating its view.
            if (IsStateDead)
            {
                DoExit();
                return;
            }

            var result = await _obstacleTrailViewsFactory.CreateSummaryObstacleRewardsViewAsync(CancellationToken);

            // If view creation was cancelled or the state died meanwhile, any created view is
            // disposed and the state finishes instead of exiting.
            if (result.IsCancelled || IsStateDead)
            {
                result.DisposeIfCompleted();
                DoFinish();
                return;
            }

            var rewardsView = result.Result;
            StateView.SetView(rewardsView);
            StateView.Static();

            // Pre-set to a completed task so the lambdas capture an assigned variable; the first
            // flow step swaps in the real show task for the last step to await.
            Task showStateTask = Task.CompletedTask;
            // Subscribing before the flow runs ensures the ready event is caught even if ShowAsync
            // raises it immediately.
            var waitReadyToShowRewardsEventTask =
                TaskUtils.FromEventSafe(action => rewardsView.ReadyToShowRewards += action,
                                        action => rewardsView.ReadyToShowRewards -= action,
                                        CancellationToken);

            // The reward list starts only after the ready event, and the flow then awaits
            // showStateTask, so the state exits after both the list and the show animation finish.
            await new Flow(CancellationToken, "ShowObstaclesRewardsFlow")
                  .WithVoid(() => showStateTask = rewardsView.ShowAsync())
                  .WithTask(() => waitReadyToShowRewardsEventTask)
                  .WithTask(() => ShowMObstaclesRewardsAsync(rewardsView))
                  .WithTask(() => showStateTask)
                  .Run();

            DoExit();
        }

        /// <summary>
        /// A new command is made per call with this state's view and context, and it plays
        /// ObstaclesRewards into the view's placeholder using the default show config.
        /// </summary>
        private Task ShowMObstaclesRewardsAsync(IObstacleTrailObstacleRewardsView rewardsView)
        {
            return _createShowRewardsListsCommandFunc(View, RoundSummaryContext)
                  .ExecuteAsync(rewardsView.RewardsListPlaceholder,
                                _parameters.ObstaclesRewards,
                                FramePulse,
                                RoundSummaryShowRewardsCommandConfig.Default,
                                CancellationToken);
        }

        /// <summary>
        /// The base gets an empty reward array; the obstacle rewards stay in ObstaclesRewards and
        /// are shown only by ShowMObstaclesRewardsAsync.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly IReadOnlyList<RewardModel> ObstaclesRewards;

            public Parameters(IReadOnlyList<RewardModel> obstaclesRewards)
                : base(System.Array.Empty<RewardModel>())
            {
                ObstaclesRewards = obstaclesRewards;
            }
        }
    }
}
