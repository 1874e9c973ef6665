/*
 * Provides collection item views as a singleton through InventoryViewProviderBase, which gets a
 * resource command and a path format with one {0} slot that matches CollectionItemsPathResolver's
 * item path.
 */
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Resources;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems
{
    [Singleton]
    public class CollectionItemsViewProvider : InventoryViewProviderBase<ICollectionItemView>
    {
        public CollectionItemsViewProvider(ICreateResourceCommand createResourceCommand) 
            : base(createResourceCommand, "dynamic/features/collections/{0}/collection.object")
        { }
    }
}
