/*
 * Creates the collection item views that ShadowCard shows and flies. It hands the collection id
 * and token straight to the shared collection item view factory and returns its operation result
 * unchanged, so cancellation or failure reaches the caller as that result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Rewards;
using Core;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    internal class ShadowCardViewsFactory : IShadowCardViewsFactory
    {
        private readonly ICollectionItemViewFactory _collectionItemViewFactory;

        public ShadowCardViewsFactory(ICollectionItemViewFactory collectionItemViewFactory)
        {
            _collectionItemViewFactory = collectionItemViewFactory;
        }

        public async Task<IOperationResult<ICollectionItemView>> CreateCollectionItemViewAsync(int collectionId,
            CancellationToken token)
        {
            return await _collectionItemViewFactory.CreateCollectionItemViewAsync(collectionId, token);
        }
    }
}
