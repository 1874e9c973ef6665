/*
 * Tells the server which objectives of a milestone the player has now seen, and records them as
 * viewed on the milestone facade. Execute stops on cancellation, or when the milestone is missing
 * from either the session's game info or the static data. Otherwise it gets a facade from the
 * factory and sends its pending objective ids through a strategy that is built once in the
 * constructor. Whether or not the request completes, the objectives end up marked viewed on the
 * facade.
 */
using System;
using System.Linq;
using System.Threading;
using ApiCommunication.Exceptions;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.ErrorHandling;
using BB.Features.MapMilestones.Communication;
using BB.Features.MapMilestones.Communication.Dto;
using Core;
using BB.Execution;

namespace BB.Features.MapMilestones.Commands
{
    public class MarkObjectivesAsViewedCommand : IMarkObjectivesAsViewedCommand
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(MarkObjectivesAsViewedCommand));

        private readonly Func<int, IMapMilestoneFacade> _mapMilestoneFacadeFactory;
        private readonly IMapMilestoneApi _mapMilestoneApi;
        private readonly IExecutionStrategy<MarkObjectivesAsViewedResponse> _executionStrategy;
        private readonly GameSession _gameSession;
        private readonly IStaticDataRepository _staticDataRepository;

        public MarkObjectivesAsViewedCommand(
            Func<int, IMapMilestoneFacade> mapMilestoneFacadeFactory,
            IMapMilestoneApi mapMilestoneApi,
            INetworkExecutionStrategyBuilder strategyBuilder,
            GameSession gameSession,
            IStaticDataRepository staticDataRepository)
        {
            _mapMilestoneApi = mapMilestoneApi;
            _gameSession = gameSession;
            _staticDataRepository = staticDataRepository;
            _mapMilestoneFacadeFactory = mapMilestoneFacadeFactory;
            // The strategy is built once and reused by every call, since it needs no view context
            // or token. ForSilentRequest is given code 16201, and errors with code 410 are handed
            // to IgnoreIf.
            _executionStrategy = strategyBuilder.IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ForSilentRequest(16201)
                .Build<MarkObjectivesAsViewedResponse>();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions, and
        /// control returns to them at the first await.
        /// </summary>
        public async void Execute(int milestoneId, CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return;
            
            if (!IsMilestoneDataAvailable(milestoneId))
            {
                Log.Info($"Milestone[{milestoneId}] is not available!");
                return;
            }

            var facade = _mapMilestoneFacadeFactory(milestoneId);
            var objectiveIds = facade.GetPendingObjectiveIds();
            
            // An empty pending list sends no request and only logs at trace level.
            if (objectiveIds.Any())
            {
                Log.Info($"Milestone[{milestoneId}] objectives first time seen by user: {string.Join(",", objectiveIds)}");

                var operationResult = await _executionStrategy.ExecuteAsync(() => _mapMilestoneApi.MarkObjectivesAsViewedAsync(objectiveIds), token);

                if (operationResult.IsCompleted)
                {
                    // On success the ids the server echoes back are the ones marked, which may
                    // differ from those sent.
                    facade.SetObjectivesViewed(operationResult.Result.objective_ids);
                }
                else
                {
                    Log.Warn($"Failed to mark objectives as seen[{milestoneId}] objectives first time seen by user: {string.Join(",", objectiveIds)}");
                    // When the request is cancelled or fails, the ids that were sent are marked
                    // viewed anyway, so the facade is updated just as on success.
                    facade.SetObjectivesViewed(objectiveIds);
                }
            }
            else
            {
                Log.Trace($"Milestone[{milestoneId}] all objectives are viewed earlier");
            }
        }

        private bool IsMilestoneDataAvailable(int milestoneId)
        {
            // Both sources must know the milestone before the facade factory is called at all.
            return _gameSession.GameInfo.MapMilestonesData.ContainsKey(milestoneId) &&
                   _staticDataRepository.HasMilestone(milestoneId);
        }
    }
}
