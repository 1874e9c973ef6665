/*
 * Runs the rewards request through a network execution strategy and converts the reply into a
 * model. RequestGetTiersRewardsAsync builds a strategy from the injected factory and lets it
 * execute the API call with the caller's token. A cancelled run returns an empty result; otherwise
 * the response DTO goes to ICollectionItemsDataConverter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Inventory.CollectionItems.Communication.Api;
using BB.Features.Inventory.CollectionItems.DataConverter;
using BB.Features.Inventory.CollectionItems.Models;
using Core;

namespace BB.Features.Inventory.CollectionItems.Communication.Service
{
    internal class CollectionItemsCommunicationService : ICollectionItemsCommunicationService
    {
        /// <summary>
        /// A factory rather than a builder instance: it is invoked once for every
        /// RequestGetTiersRewardsAsync call.
        /// </summary>
        private readonly Func<ErrorHandling.INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly ICollectionItemsApi _collectionItemsApi;
        private readonly ICollectionItemsDataConverter _collectionItemsDataConverter;
        
        public CollectionItemsCommunicationService(Func<ErrorHandling.INetworkExecutionStrategyBuilder> executionStrategyFactory,
            ICollectionItemsApi collectionItemsApi,
            ICollectionItemsDataConverter collectionItemsDataConverter)
        {
            _executionStrategyFactory = executionStrategyFactory;
            _collectionItemsApi = collectionItemsApi;
            _collectionItemsDataConverter = collectionItemsDataConverter;
        }

        /// <summary>
        /// When the caller omits place, it defaults to "collection_puzzle_default". The value is
        /// sent unchanged in the request body.
        /// </summary>
        public async Task<OperationResult<CollectionItemsGetTiersRewardsResultModel>> RequestGetTiersRewardsAsync(int cityId, 
            CancellationToken token, 
            string place = "collection_puzzle_default")
        {
            var result = await _executionStrategyFactory()
                .ForSilentRequest(122000)
                .Build<Communication.Dto.CollectionItemsGetRewardsResponseDto>()
                .ExecuteAsync(() => _collectionItemsApi.ProcessGetRewardsResponseAsync(cityId, place), token);

            // A cancelled run yields an OperationResult built with the parameterless constructor
            // and skips conversion. Any other outcome converts result.Result.
            return result.IsCancelled
                ? new OperationResult<CollectionItemsGetTiersRewardsResultModel>()
                : new OperationResult<CollectionItemsGetTiersRewardsResultModel>(
                    _collectionItemsDataConverter.ToTiersRewardsResultModel(result.Result));
        }
    }
}
