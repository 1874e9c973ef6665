/*
 * Collects the rewards of a finished chef mission for a given chef and source, then converts the
 * server reply into a ChefCollectMissionRewardsResult. The request goes through a configured
 * network execution strategy and the featured base response handler. After that, the rewards
 * handler runs the ChefMissionCompleted event; only then are the mission and tip list converted
 * and the featured docks badge data updated. Cancellation is checked after the request and again
 * after reward handling, and either check returns an empty OperationResult with no badge update.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Execution;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Popup.Common;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedDocks;
using BB.Features.Rewards;
using Core;
using Monosyne.Scene.V3;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using BB.Controllers;
using System.Linq;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefCollectMissionRewardsCommand : IRequestChefCollectMissionRewardsCommand
    {
        private readonly IChefApi _chefApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        private readonly IChefFeaturedBaseResponseHandler<ChefCollectMissionRewardsResponseDto> _responseHandler;

        public RequestChefCollectMissionRewardsCommand(
            IChefApi chefApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IRewardsHandler rewardsHandler,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
            IChefFeaturedBaseResponseHandler<ChefCollectMissionRewardsResponseDto> responseHandler)
        {
            _chefApi = chefApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _rewardsHandler = rewardsHandler;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _responseHandler = responseHandler;
        }

        /// <summary>
        /// source is cast to int for the API call, and chefId is used both for the request and for
        /// the badge update.
        /// </summary>
        public async Task<IOperationResult<ChefCollectMissionRewardsResult>> ExecuteAsync(int chefId, ChefCollectMissionRewardsSource source, ControllerBase controller, IViewContext viewContext, ContainerNode canvas, CancellationToken token)
        {
            IExecutionStrategy<ChefCollectMissionRewardsResponseDto> strategy = _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefCollectMissionRewardsError, viewContext, token)
                .Build<ChefCollectMissionRewardsResponseDto>();

            // The strategy task is handed with the controller to the response handler, whose
            // returned operation is checked below.
            var requestOperation = await _responseHandler.HandleResponseAsync(controller, strategy.ExecuteAsync(async () => await _chefApi.CollectMissionRewardsAsync(chefId, (int)source), token));
            // Both the caller's token and the operation's own cancelled state end the flow before
            // any reward handling.
            if (token.IsCancellationRequested || requestOperation.IsCancelled)
            {
                return new OperationResult<ChefCollectMissionRewardsResult>();
            }

            // Rewards are processed with DefaultRequested settings before the result is read, so a
            // cancellation during this await discards the converted mission and skips the badge
            // update.
            await _rewardsHandler.HandleAsync(controller, RewardEvent.ChefMissionCompleted, RewardsHandlerSettings.DefaultRequested, viewContext);
            if (token.IsCancellationRequested)
            {
                return new OperationResult<ChefCollectMissionRewardsResult>();
            }
            
            var result = requestOperation.Result;
            // The mission DTO is converted together with the response Timestamp.
            var mission = ChefMissionModelConverter.Convert(result.mission, result.Timestamp);
            // A null tips list becomes an empty list, so the result never carries null tips; for
            // example, tips of null gives a list with Count 0.
            var tips = result.tips?.Select(ChefTipConverter.ToChefExternalTipModel).ToList() ?? new List<ChefExternalTipModel>();
            var successOperation = new ChefCollectMissionRewardsResult(mission, tips);
            // The badge repository is keyed by ItemType.Chef and the chefId argument, and receives
            // the converted mission model rather than the raw DTO.
            _featuredDocksBadgeDataRepository.UpdateChefMissionStatus(ItemType.Chef, chefId, mission);
            return new OperationResult<ChefCollectMissionRewardsResult>(successOperation);
        }
    }
}
