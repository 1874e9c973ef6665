/*
 * Collects the chef hourly chest for the current session. The CollectHourlyChestAsync request runs
 * through a network execution strategy, and its pending result is passed with the controller to
 * the featured base response handler. Only a completed result triggers the side effects, which run
 * in a fixed order: the facade stores the new chest data and its timestamp, the rewards handler
 * processes the ChefHourlyChest reward event, and finally ChefDataUpdated is raised with
 * HourlyChestCollected. Nothing is returned, so callers learn the outcome only through these
 * effects and the event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefCollectHourlyChestCommand : IRequestChefCollectHourlyChestCommand
    {
        private readonly IChefApi _chefApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefHourlyChestDataFacade _hourlyChestDataFacade;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly ChefSession _session;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefFeaturedBaseResponseHandler<ChefCollectHourlyChestResponseDto> _baseResponseHandler;

        public RequestChefCollectHourlyChestCommand(IChefApi chefApi, 
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, 
            IChefHourlyChestDataFacade hourlyChestDataFacade,
            IRewardsHandler rewardsHandler,
            ChefSession session, 
            ChefEventAggregator eventAggregator, 
            IChefFeaturedBaseResponseHandler<ChefCollectHourlyChestResponseDto> baseResponseHandler)
        {
            _chefApi = chefApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _hourlyChestDataFacade = hourlyChestDataFacade;
            _rewardsHandler = rewardsHandler;
            _session = session;
            _eventAggregator = eventAggregator;
            _baseResponseHandler = baseResponseHandler;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var strategy = _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefCollectHourlyChestError, viewContext, token)
                .Build<ChefCollectHourlyChestResponseDto>();
            // The strategy task is created inline and handed to the response handler together with
            // the controller; the operation it returns decides what follows. The session id is
            // read when the request lambda runs.
            var requestOperation = await _baseResponseHandler.HandleResponseAsync(controller, strategy.ExecuteAsync(async () => await _chefApi.CollectHourlyChestAsync(_session.Id), token));
            // Any result that is not completed skips all three side effects, leaving facade,
            // rewards and listeners untouched.
            if (requestOperation.IsCompleted)
            {
                // The chest data is stored before the rewards step and the event, so anything
                // reacting to them reads the freshly collected chest state.
                _hourlyChestDataFacade.SetHourlyChestData(requestOperation.Result.hourlyChest, requestOperation.Result.Timestamp);
                // Awaited before the event, so the reward flow for ChefHourlyChest with default
                // settings finishes first.
                await _rewardsHandler.HandleAsync(controller, RewardEvent.ChefHourlyChest, RewardsHandlerSettings.Default, viewContext);
                // Raised last, after the rewards handler has completed, so this event marks the
                // end of the collect flow.
                _eventAggregator.ChefDataUpdated.Raise(ChefDataUpdatedEventMode.HourlyChestCollected);
            }
        }
    }
}
