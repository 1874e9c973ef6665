/*
 * Declares a factory that asynchronously builds a collection item view for an int collection id
 * and returns it inside an IOperationResult, with a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Inventory.CollectionItems.Views;
using Core;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    internal interface IShadowCardViewsFactory
    {
        Task<IOperationResult<ICollectionItemView>> CreateCollectionItemViewAsync(int collectionId, 
                                                                                  CancellationToken token);
    }
}
