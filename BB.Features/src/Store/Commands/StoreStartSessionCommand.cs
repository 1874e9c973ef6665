/*
 * Starts a store session on the server for a coupon uuid and returns a store model and a view
 * config model built from the response. The network strategy is built per call, with
 * connection-lost and recoverable-error popups bound to the caller's view context and token.
 * Features fetched for closing the tile store are expired before the request. The returned store
 * balance is collected before conversion. OpenStoreCommand runs it alongside the one-reward update
 * and the resource preload.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Store.Common;
using BB.Features.Store.Communication;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Models;
using BB.Utils;
using Core;

namespace BB.Features.Store.Commands
{
    internal class StoreStartSessionCommand : IStoreStartSessionCommand
    {
        private readonly IStoreApi _storeApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IStoreModelConverter _storeModelConverter;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private readonly IStoreBalanceRepository _storeBalanceRepository;
        private readonly IStoreViewConfigModelConverter _viewConfigModelConverter;

        public StoreStartSessionCommand(
            IStoreApi storeApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IStoreModelConverter storeModelConverter,
            IFeaturesFetcher featuresFetcher,
            IFeaturedSystemRepository featuredSystemRepository,
            IStoreBalanceRepository storeBalanceRepository,
            IStoreViewConfigModelConverter viewConfigModelConverter)
        {
            _storeApi = storeApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _storeModelConverter = storeModelConverter;
            _featuresFetcher = featuresFetcher;
            _featuredSystemRepository = featuredSystemRepository;
            _storeBalanceRepository = storeBalanceRepository;
            _viewConfigModelConverter = viewConfigModelConverter;
        }

        /// <summary>
        /// An already-cancelled token returns an OperationResult with no value before anything is
        /// expired or requested; OpenStoreCommand checks IsCancelled on whatever comes back and
        /// then reads the response model.
        /// </summary>
        public async Task<OperationResult<StoreStartSessionResponseModel>> ExecuteAsync(string couponUuid, IViewContext viewContext, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<StoreStartSessionResponseModel>();
            }

            var strategy = _networkExecutionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                .ShowErrorPopupIfRecoverableException(100700, viewContext, cancellationToken).Build<StoreStartSessionResponseDto>();

            // Expiry happens before the request and is not undone if the request is later
            // cancelled.
            _featuresFetcher.Fetch(PredefinedTriggeringParams.CloseTileStore)
                .ForEach(f => _featuredSystemRepository.Expire(f));
            var storeStartTaskResult = await strategy.ExecuteAsync(
            () => _storeApi.GetStoreAsync(couponUuid), cancellationToken);
            if (storeStartTaskResult.IsCancelled)
            {
                return new OperationResult<StoreStartSessionResponseModel>();
            }

            var responseDto = storeStartTaskResult.Result;
            // The balance is collected first; the store model and view config are then converted
            // from separate parts of the same DTO and paired into one response model.
            _storeBalanceRepository.Collect(responseDto.store_balance);
            var storeModel = _storeModelConverter.Convert(responseDto);
            var viewConfigModel = _viewConfigModelConverter.Convert(responseDto.view_config);
            return new OperationResult<StoreStartSessionResponseModel>(new StoreStartSessionResponseModel(storeModel, viewConfigModel));
        }
    }
}
