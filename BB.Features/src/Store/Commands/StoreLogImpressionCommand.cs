/*
 * Logs a store impression for a tab, with a string context dictionary and the store opening
 * context, through a strategy set up by ForSilentRequest with code 100704.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.Store.Communication;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using Monosyne.Project;

namespace BB.Features.Store.Commands;

[WithInterfaces]
public class StoreLogImpressionCommand : IStoreLogImpressionCommand
{
    private readonly IStoreApi _storeApi;
    private readonly IExecutionStrategy _strategy;

    public StoreLogImpressionCommand(
        IStoreApi storeApi,
        INetworkExecutionStrategyBuilder executionStrategyBuilder)
    {
        _storeApi = storeApi;
        // The builder is injected directly rather than through a factory, and the strategy is
        // built once and reused across calls.
        _strategy = executionStrategyBuilder
            .ForSilentRequest(100704, "Store send impression has failed.")
            .Build();
    }

    public async Task ExecuteAsync(
        StoreTab storeTab, 
        ReadOnlyDictionary<string,string> context, 
        StoreOpeningContext storeOpeningContext,
        CancellationToken cancellationToken)
    {
        // ConfigureAwait(false) lets the continuation resume off the caller's synchronization
        // context; nothing after the await needs it.
        await _strategy
            .ExecuteAsync(() => _storeApi.LogImpressionAsync(storeTab, context, storeOpeningContext), cancellationToken)
            .ConfigureAwait(false);
    }
}
