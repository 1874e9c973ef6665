/*
 * Refreshes an existing store session on the server and turns the response into a StoreModel. A
 * network strategy is built on each call so its connection-lost and recoverable-error popups
 * appear in the caller's view context. Before the request, features fetched for closing the tile
 * store are expired in the featured system repository. After it, the returned store balance is
 * collected and the DTO converted.
 */
using System;
using System.Collections.Generic;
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
    internal class StoreCheckUpdateCommand : IStoreCheckUpdateCommand
    {
        private readonly IStoreApi _storeApi;
        private readonly IStoreModelConverter _storeModelConverter;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private readonly IStoreBalanceRepository _storeBalanceRepository;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

        public StoreCheckUpdateCommand(
            IStoreApi storeApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IStoreModelConverter storeModelConverter,
            IFeaturesFetcher featuresFetcher,
            IFeaturedSystemRepository featuredSystemRepository,
            IStoreBalanceRepository storeBalanceRepository)
        {
            _storeApi = storeApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _storeModelConverter = storeModelConverter;
            _featuresFetcher = featuresFetcher;
            _featuredSystemRepository = featuredSystemRepository;
            _storeBalanceRepository = storeBalanceRepository;
        }

        /// <summary>
        /// Returns an OperationResult with no value when the token is already cancelled or the
        /// strategy reports cancellation, and the converted model otherwise. In the first case
        /// nothing is expired or requested.
        /// </summary>
        public async Task<OperationResult<StoreModel>> ExecuteAsync(string sessionUuid, IEnumerable<string> couponUuids, IViewContext viewContext, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<StoreModel>();
            }
            // Error code 100700 is the same one the session start command passes for its error
            // popup.
            var strategy = _networkExecutionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                .ShowErrorPopupIfRecoverableException(100700, viewContext, cancellationToken).Build<StoreCheckUpdateResponseDto>();
            
            // Expiry happens before the request and whatever its outcome, so a cancelled update
            // still leaves those features expired.
            _featuresFetcher.Fetch(PredefinedTriggeringParams.CloseTileStore)
                .ForEach(f => _featuredSystemRepository.Expire(f));
            var storeUpdateOperationResult = await strategy.ExecuteAsync(
                () => _storeApi.UpdateStoreAsync(sessionUuid, couponUuids), cancellationToken);
            if (storeUpdateOperationResult.IsCancelled)
            {
                return new OperationResult<StoreModel>();
            }

            var responseDto = storeUpdateOperationResult.Result;
            // The balance is stored before conversion, from the same response DTO.
            _storeBalanceRepository.Collect(responseDto.store_balance);
            return new OperationResult<StoreModel>(_storeModelConverter.Convert(responseDto));
        }
    }
}
