/*
 * Sends accept and decline trade-offer requests for the current session. Each call goes through a
 * network execution strategy that adds a connection-lost popup, an IgnoreIf filter for API errors
 * with code 410, and an error popup tagged with a per-call code. The response is then passed
 * through the base response handler. Accepting always raises ChefDataUpdateRequested and converts
 * the DTO into a view model. Declining clears the session trade offer and raises
 * TradeOfferDeclined only when the call completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Converters;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using BB.Features.ErrorHandling;
using BB.Controllers;
using BB.Utils;
using Core;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal class ChefTradeOfferService : IChefTradeOfferService
    {
        private readonly ChefSession _chefSession;
        private readonly IChefApi _chefApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefTradeOfferModelConverter _tradeOfferModelConverter;
        private readonly IChefBaseResponseHandler _baseResponseHandler;

        public ChefTradeOfferService(
            ChefSession chefSession,
            IChefApi chefApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            ChefEventAggregator eventAggregator,
            IChefTradeOfferModelConverter tradeOfferModelConverter,
            IChefBaseResponseHandler baseResponseHandler)
        {
            _chefSession = chefSession;
            _chefApi = chefApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _eventAggregator = eventAggregator;
            _tradeOfferModelConverter = tradeOfferModelConverter;
            _baseResponseHandler = baseResponseHandler;
        }

        public async Task<IOperationResult<ChefAcceptedTradeOfferViewModel>> AcceptTradeOfferAsync(
            ControllerBase controller,
            int rewardIndex,
            IViewContext viewContext,
            CancellationToken token)
        {
            var executionStrategy = CreateNetworkExecutionStrategy<ChefAcceptTradeOfferResponseDto>(2253, viewContext, token);
            var networkCallResult = await _baseResponseHandler.HandleResponseAsync(
                controller,
                executionStrategy.ExecuteAsync(() => _chefApi.AcceptTradeOfferAsync(_chefSession.Id, rewardIndex), token));
            // Raised before the cancellation check, so a data refresh is requested whether the
            // call completed or was cancelled.
            _eventAggregator.ChefDataUpdateRequested.Raise();

            if (networkCallResult.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<ChefAcceptedTradeOfferViewModel>();
            return new OperationResult<ChefAcceptedTradeOfferViewModel>(_tradeOfferModelConverter.Convert(networkCallResult.Result));
        }

        public async Task<IOperationResult> DeclineTradeOfferAsync(
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            var executionStrategy = CreateNetworkExecutionStrategy<ChefStatusResponseDtoBase>(2252, viewContext, token);
            var networkCallResult = await _baseResponseHandler.HandleResponseAsync(
                controller,
                executionStrategy.ExecuteAsync(() => _chefApi.DeclineTradeOfferAsync(_chefSession.Id), token));

            // Token cancellation returns without raising any event. A cancelled call with a live
            // token instead asks for a data refresh, leaving the session trade offer untouched.
            if (token.IsCancellationRequested)
                return OperationResult.Cancelled;
            if (networkCallResult.IsCancelled)
            {
                _eventAggregator.ChefDataUpdateRequested.Raise();
                return OperationResult.Cancelled;
            }

            // Only a completed decline reaches here. Here the session offer is replaced with Empty
            // before TradeOfferDeclined is raised, so listeners already see the cleared offer.
            _chefSession.TradeOffer = Domain.Models.ChefTradeOfferModel.Empty;
            _eventAggregator.TradeOfferDeclined.Raise();

            return OperationResult.Completed;
        }

        /// <summary>
        /// errorCode is passed only to the error-popup step, which is how accept uses 2253 and
        /// decline uses 2252. A new builder is taken from the factory on every call.
        /// </summary>
        private IExecutionStrategy<TDto> CreateNetworkExecutionStrategy<TDto>(int errorCode, IViewContext viewContext, CancellationToken token)
        {
            return _networkExecutionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<global::ApiCommunication.Exceptions.ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(errorCode, viewContext, token)
                .Build<TDto>();
        }
    }
}
