/*
 * Shows the level-up step of the round summary. It creates the level rewards view, sets the level
 * number, and puts the view into the frame in static mode. It then starts the view's show
 * animation, waits for the view's ReadyToShowRewards event, plays the level reward list through
 * the shared show-rewards command, and waits for the show animation to end before exiting. Its
 * Order is 64, between the obstacle rewards state (63) and the dispatcher (65).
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
    internal class ObstacleTrailLevelRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        public ObstacleTrailLevelRewardsState(Parameters parameters,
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

        public override int Order => 64;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // A state that died during base entry exits without creating a view.
            if (IsStateDead)
            {
                DoExit();
                return;
            }

            var result = await _obstacleTrailViewsFactory.CreateSummaryLevelRewardsViewAsync(CancellationToken);

            // On cancellation or death, any view that was created is disposed and the state
            // finishes rather than exiting.
            if (result.IsCancelled || IsStateDead)
            {
                result.DisposeIfCompleted();
                DoFinish();
                return;
            }

            var rewardsView = result.Result;
            rewardsView.SetLevel(_parameters.LevelNumber);
            StateView.SetView(rewardsView);
            StateView.Static();

            // Starts as a completed task so the variable is assigned before the lambdas capture
            // it; the first flow step replaces it with the real show task that the last step
            // awaits.
            Task showStateTask = Task.CompletedTask;
            // The event subscription is made before the flow starts, so a ReadyToShowRewards
            // raised as soon as ShowAsync begins is not missed.
            var waitReadyToShowRewardsEventTask =
                TaskUtils.FromEventSafe(action => rewardsView.ReadyToShowRewards += action,
                                        action => rewardsView.ReadyToShowRewards -= action,
                                        CancellationToken);

            // The rewards list is played after the ready event and before waiting on
            // showStateTask, so the show animation and the reward list overlap until both are
            // done.
            await new Flow(CancellationToken, "ShowLevelRewardsFlow")
                  .WithVoid(() => showStateTask = rewardsView.ShowAsync())
                  .WithTask(() => waitReadyToShowRewardsEventTask)
                  .WithTask(() => ShowLevelRewardsAsync(rewardsView))
                  .WithTask(() => showStateTask)
                  .Run();

            DoExit();
        }

        /// <summary>
        /// Builds a fresh command from the injected factory with this state's view and context, and
        /// plays LevelRewards into the view's placeholder with the frame pulse and the default
        /// config.
        /// </summary>
        private Task ShowLevelRewardsAsync(IObstacleTrailLevelRewardsView rewardsView)
        {
            return _createShowRewardsListsCommandFunc(View, RoundSummaryContext)
                  .ExecuteAsync(rewardsView.RewardsListPlaceholder,
                                _parameters.LevelRewards,
                                FramePulse,
                                RoundSummaryShowRewardsCommandConfig.Default,
                                CancellationToken);
        }

        /// <summary>
        /// The base gets an empty reward array; the level rewards are kept here and shown only by
        /// ShowLevelRewardsAsync.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int LevelNumber;
            public readonly IReadOnlyList<RewardModel> LevelRewards;

            public Parameters(int levelNumber, IReadOnlyList<RewardModel> levelRewards)
                : base(System.Array.Empty<RewardModel>())
            {
                LevelNumber = levelNumber;
                LevelRewards = levelRewards;
            }
        }
    }
}
