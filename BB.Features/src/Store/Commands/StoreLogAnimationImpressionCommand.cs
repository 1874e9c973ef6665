/*
 * Sends a store animation impression for a tab through a strategy configured by ForSilentRequest
 * with code 100713 and a fixed failure message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.Store.Communication;
using BB.Features.Store.Models;

namespace BB.Features.Store.Commands
{
    public class StoreLogAnimationImpressionCommand : IStoreLogAnimationImpressionCommand
    {
        private readonly IStoreApi _storeApi;
        private readonly IExecutionStrategy _strategy;

        public StoreLogAnimationImpressionCommand(
            IStoreApi storeApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _storeApi = storeApi;
            // The strategy is built once here and reused for every call; ExecuteAsync returns its
            // task without awaiting it.
            _strategy = executionStrategyBuilderFactory.Invoke()
                .ForSilentRequest(100713, "Store send impression has failed.")
                .Build();
        }

        public Task ExecuteAsync(StoreTab tab, CancellationToken cancellationToken)
        {
            return _strategy.ExecuteAsync(() => _storeApi.LogAnimationImpressionAsync(tab), cancellationToken);
        }
    }
}
