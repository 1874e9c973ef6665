/*
 * Collects the rewards of a map milestone's pending objectives from the server and turns the reply
 * into a result for the caller. ExecuteAsync finds the milestone facade and builds a network
 * execution strategy bound to the caller's view context and token. It sends the pending objective
 * ids through the milestone API, then marks the ids the server returned as collected. When the
 * facade then reports every objective reward collected, the milestone is completed through the
 * event dispatcher. A feed post is built from a matching reward only when the session supports
 * sharing, and is empty otherwise.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.Feed.Model;
using BB.Features.MapMilestones.Communication;
using BB.Features.MapMilestones.Communication.Dto;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Rewards;
using Core;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.MapMilestones.Commands
{
    public class CollectMapMilestoneCommand : ICollectMapMilestoneCommand
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(CollectMapMilestoneCommand));

        private readonly IMapMilestoneApi _mapMilestoneApi;
        /// <summary>
        /// This is a factory rather than a builder instance because each call builds a new strategy
        /// tied to that call's view context and token.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilderFactory;
        private readonly IMapMilestoneEventDispatcher _mapMilestoneEventDispatcher;
        private readonly IMapMilestonesDataFacade _milestonesDataFacade;
        private readonly AuthenticatedSession _authenticatedSession;

        public CollectMapMilestoneCommand(IMapMilestoneApi mapMilestoneApi,
                                          Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory,
                                          IMapMilestoneEventDispatcher mapMilestoneEventDispatcher,
                                          IMapMilestonesDataFacade milestonesDataFacade,
                                          AuthenticatedSession authenticatedSession)
        {
            _mapMilestoneApi = mapMilestoneApi;
            _strategyBuilderFactory = strategyBuilderFactory;
            _mapMilestoneEventDispatcher = mapMilestoneEventDispatcher;
            _milestonesDataFacade = milestonesDataFacade;
            _authenticatedSession = authenticatedSession;
        }

        public async Task<CollectMapMilestoneResult> ExecuteAsync(int milestoneId, BB.Controllers.IViewContext viewContext, CancellationToken token)
        {
            // An unknown milestone and a cancelled request both end in
            // CollectMapMilestoneResult.Failed, so callers cannot tell them apart.
            if (!_milestonesDataFacade.TryGetMilestoneFacade(milestoneId, out var facade))
            {
                Log.Info($"Milestone[{milestoneId}] is not available!");
                return CollectMapMilestoneResult.Failed;
            }
            
            var executionStrategy = _strategyBuilderFactory()
            .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(16200, viewContext, token)
                .Build<CollectObjectiveRewardsResponse>();

            var objectiveIds = facade.GetPendingObjectiveIds();
            
            Log.Info("Milestone objectives pending: " + string.Join(",", objectiveIds));

            var operationResult =
            await executionStrategy.ExecuteAsync(() => _mapMilestoneApi.CollectObjectivesAsync(objectiveIds), token);
            
            if (operationResult.IsCancelled)
            {
                return CollectMapMilestoneResult.Failed;
            }

            var response = operationResult.Result;
            
            // The server's id list, not the pending list that was sent, is what gets marked
            // collected and returned.
            var collectedObjectives = response.objective_ids;
            Log.Info("Milestone objectives collected: " + string.Join(",", collectedObjectives));
            
            UpdateObjectives(facade, collectedObjectives);

            FeedpostModel feedpost = GetFeedpostModel(milestoneId, response.rewards);
            
            Log.Info($"Milestone collected FB sharing is empty: {feedpost.IsEmpty}");
            
            return CollectMapMilestoneResult.Success(collectedObjectives, feedpost);

        }

        private void UpdateObjectives(IMapMilestoneFacade facade, int[] ids)
        {
            // The ids must be marked first, because AllObjectiveRewardsCollected is read
            // afterwards and the objectives just collected have to count toward completion.
            facade.SetObjectiveRewardsCollected(ids);
            if (facade.AllObjectiveRewardsCollected)
            {
                _mapMilestoneEventDispatcher.CompleteMilestone(facade.MilestoneId);
            }
        }

        private FeedpostModel GetFeedpostModel(int milestoneId, RewardDto[] rewards)
        {
            if (!_authenticatedSession.SupportsSharing)
                return FeedpostModel.Empty;

            // Only a reward of type MapMilestoneObjectiveChanged whose item_id equals this
            // milestone id supplies brag data. For milestone 7, a reward with item_id 7 matches
            // and one with item_id 8 does not. A null rewards array gives null here and so an
            // empty post.
            var rewardDto = rewards?.FirstOrDefault(x => x.type_id == RewardType.MapMilestoneObjectiveChanged && x.item_id == milestoneId);

            if (rewardDto == null) 
                return FeedpostModel.Empty;
            
            return Feedpost.FromBragInfo(rewardDto.options.brag);

        }
    }
}
