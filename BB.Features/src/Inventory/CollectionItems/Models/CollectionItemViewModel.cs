/*
 * Holds the display state of one collection item for the inventory views. The constructor copies
 * the item's identity and fixed data into readonly fields. It copies amount, unicornable, seen and
 * collected flags into mutable fields, so they can be changed later without rebuilding the object.
 * The other public fields are left at their defaults for other code to fill.
 */
using System;
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.UI.ModelView;

namespace BB.Features.Inventory.CollectionItems.Models
{
    public class CollectionItemViewModel : InventoryViewModelBase
    {
        public readonly int ItemId;
        public readonly int Number;
        public readonly string Description;
        public readonly CollectionGiftType ItemGiftType;
        public readonly string ItemName;
        public readonly SlotsGameType ItemSlotsGameType;
        public readonly int CollectionNumber;
        public readonly bool ItemIsShadow;
        public readonly bool ItemIsChest;
        public readonly CityTier ItemCityTier;
        public readonly CollectionType CollectionType;
        
        /// <summary>
        /// The constructor never sets the fields from here down, so each starts at false, 0 or null
        /// until assigned. The one exception is IsAmountVisible, which starts true.
        /// </summary>
        public int ItemCityId;
        public bool HasItemCityMultipleCollections;
        public bool IsItemCitySeries;
        public CityType ItemCityType;
        public bool IsItemUnicornable;
        public bool IsItemSeenByUser;
        public bool IsItemCollected;
        public bool IsAmountVisible = true;
        public long ItemAmount;
        public bool IsBakedBackground;
        public bool IsAllTierCollectionItemsCompleted;
        public bool ShowBasedOnAmount;
        public bool IsRare;
        public bool IsJustFirstlyCollected;
        public bool IsForceBlink;
        public bool IsRequestable;
        /// <summary>
        /// Null until assigned; invoking it gives the view position when it is needed rather than
        /// storing a fixed one.
        /// </summary>
        public Func<Monosyne.Vector2D> GetViewPosition;
        public bool SupportsGiftCenter;
        public bool SupportsGiftRequests;
        public bool IsGiftContainerShifted;
        public bool IsFromCurrentCollectionTier;
        
        public CollectionItemViewModel(CollectionItem collectionItem, CollectionType collectionType)
        {
            ItemAmount = collectionItem.Amount;
            IsItemUnicornable = collectionItem.IsUnicornable;
            IsItemSeenByUser = collectionItem.IsSeenByUser;
            IsItemCollected = collectionItem.IsCollected;
            ItemId = collectionItem.Id;
            Number = collectionItem.Number;
            Description = collectionItem.Description;
            ItemGiftType = collectionItem.GiftType;
            ItemName = collectionItem.Name;
            ItemSlotsGameType = collectionItem.SlotsGameType;
            CollectionNumber = collectionItem.CollectionNumber;
            ItemIsShadow = collectionItem.IsShadow;
            ItemIsChest = collectionItem.IsChest;
            ItemCityTier = collectionItem.CityTier;
            // CollectionType is taken from the argument, not from the item.
            CollectionType = collectionType;
        }
    }
}
