/*
 * Shows the round summary step listing the obstacle trail tools collected in the round, together
 * with the mode index and the bingo count. On entry it creates the view through the factory, fills
 * it from Parameters, puts it into the frame view in static mode, waits for its show animation and
 * exits. Its Order of 62 is the lowest of the obstacle trail summary states here (63, 64 and 65
 * for the others).
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Monosyne.Utils.System.Extensions;
    using BB.Assets;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
    using Views;
    using BB.Bingo.RoomModules.ObstacleTrail.Common;
    using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
    using Core.Utils;
    using JetBrains.Annotations;
    using BB.Utils;

    [UsedImplicitly]
    internal class ObstacleTrailCollectedToolsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;

        public ObstacleTrailCollectedToolsState(Parameters parameters,
                                                IUiFactory uiFactory,
                                                IRoundSummaryCollectItemsHandler[] itemsHandlers,
                                                IObstacleTrailViewsFactory obstacleTrailViewsFactory)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _obstacleTrailViewsFactory = obstacleTrailViewsFactory;
        }

        public override int Order => 62;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // If the state died during base entry, it exits before any view is created.
            if (IsStateDead)
            {
                DoExit();
                return;
            }

            var result = await _obstacleTrailViewsFactory.CreateSummaryCollectedToolsViewAsync(CancellationToken);

            // A cancelled or dead state disposes any view that did get created and finishes
            // instead of exiting normally.
            if (result.IsCancelled || IsStateDead)
            {
                result.DisposeIfCompleted();
                DoFinish();
                return;
            }

            var rewardView = result.Result;
            rewardView.SetMode(_parameters.ModeIndex);
            rewardView.SetTools(_parameters.ToolModels);
            rewardView.SetBingosCount(_parameters.BingosCount);
            StateView.SetView(rewardView);
            StateView.Static();
            await rewardView.ShowAsync(CancellationToken);
            DoExit();
        }

        /// <summary>
        /// The base receives an empty reward array; the tools, mode and bingo count travel only in
        /// these fields and are applied to the view directly.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int ModeIndex;
            public readonly int BingosCount;
            public readonly IReadOnlyList<ObstacleTrailToolModel> ToolModels;

            public Parameters(int modeIndex, int bingosCount, IReadOnlyList<ObstacleTrailToolModel> toolModels)
                : base(System.Array.Empty<BB.Features.Models.Rewards.RewardModel>())
            {
                ModeIndex = modeIndex;
                BingosCount = bingosCount;
                ToolModels = toolModels;
            }
        }
    }
}
