/*
 * Computes the display flags for collection item cells. Every mode gets item, amount and overview
 * flags. Only User mode can add the Gift flag, and only when gift sending is supported. The
 * cityFacade argument is not read here, and the method is virtual so subclasses can change the
 * result.
 */
using BB.Features.City;
using BB.Features.GiftCenter;
using BB.Features.Inventory.CollectionItems.Views;

namespace BB.Features.Inventory.CollectionItems
{
    public class InventoryCollectionItemViewOptionsProvider : IInventoryCollectionItemViewOptionsProvider
    {
        private readonly IGiftCenterSettings _giftCenterSettings;

        public InventoryCollectionItemViewOptionsProvider(IGiftCenterSettings giftCenterSettings)
        {
            _giftCenterSettings = giftCenterSettings;
        }
        
        public virtual CollectionItemViewOptions Get(InventoryMode inventoryMode, ICityFacade cityFacade)
        {
            CollectionItemViewOptions collectionItemsViewOptions = CollectionItemViewOptions.CollectionItem | CollectionItemViewOptions.Amount | CollectionItemViewOptions.OverviewActive;
            if (inventoryMode == InventoryMode.User)
            {
                if (_giftCenterSettings.SupportsSendGifts)
                    collectionItemsViewOptions |= CollectionItemViewOptions.Gift;
            }

            return collectionItemsViewOptions;
        }
    }
}
