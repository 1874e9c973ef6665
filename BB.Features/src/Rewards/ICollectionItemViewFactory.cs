/*
 * Creates collection item views in several forms: a sized content view, an item view by id that is
 * built either synchronously or asynchronously, a template view whose collection type defaults to
 * Card, and an amount view chosen by a hard-to-get flag.
 */
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Views;
using Core;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Rewards
{
    public interface ICollectionItemViewFactory
    {
        /// <summary>
        /// Amount defaults to 0 and custom centering defaults to false.
        /// </summary>
        IContentView CreateCollectionItemView(int itemId, Size size, int amount = 0, bool isCustomCentering = false);
        
        ICollectionItemView CreateCollectionItemView(int itemId);

        Task<OperationResult<ICollectionItemView>> CreateCollectionItemViewAsync(int itemId, CancellationToken token);
        
        ICollectionItemTemplateView CreateCollectionItemTemplateView(CollectionType collectionType = CollectionType.Card);

        ICollectionItemAmountView CreateAmountView(bool isHardToGet);
    }
}
