/*
 * Logs a store tab impression with a read-only context and the opening context.
 * IStoreApi.LogImpressionAsync takes the same arguments without a token.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;

namespace BB.Features.Store.Commands
{
    public interface IStoreLogImpressionCommand
    {
        Task ExecuteAsync(StoreTab storeTab, ReadOnlyDictionary<string,string> context, StoreOpeningContext storeOpeningContext, CancellationToken cancellationToken);
    }
}
