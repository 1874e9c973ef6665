/*
 * Holds one city's collection items and indexes them by city tier, so callers can count, filter
 * and look up items per tier or across the whole set. The constructor groups the item list once
 * into TierCollections. Every per-tier query goes through GetItems, which reads that dictionary.
 * Whole-set queries such as Progress, GetItemById and HasItems scan Items directly instead.
 * Ownership is tracked two ways side by side, by the IsCollected flag and by a positive Amount,
 * and separate methods count each.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City.Models;

namespace BB.Features.Models.Collections
{
    public class Collection
    {
        public readonly int CityId;
        public readonly IReadOnlyList<CollectionItem> Items;

        /// <summary>
        /// Built once in the constructor from Items, and a tier is a key only if at least one item
        /// has it, so lookups for any other tier fail.
        /// </summary>
        public readonly Dictionary<CityTier, TierCollection> TierCollections;

        public Collection(int cityId, IReadOnlyList<CollectionItem> items)
        {
            CityId = cityId;
            Items = items;

            // The TierCollection constructors run before this assignment finishes, so the
            // collection they receive already has CityId and Items set but TierCollections still
            // null; grouping puts every item in exactly one tier group.
            TierCollections = items
                .GroupBy(x => x.CityTier)
                .Select(x => new TierCollection(x.Key, this, x.ToArray()))
                .ToDictionary(x => x.CityTier, x => x);
        }

        /// <summary>
        /// What happens when the collection is completed again; RewardOnce unless set.
        /// </summary>
        public PostCollectionCompleteAction PostCompleteAction { get; set; }

        public int TotalCount => Items.Count;
        /// <summary>
        /// The item count is cast straight to the enum, so a CollectionSize member must have the
        /// count as its value; a count with no matching member gives an unnamed enum value.
        /// </summary>
        public CollectionSize Size => (CollectionSize) TotalCount;

        public float Progress
        {
            get
            {
                int collectedCount = Items.Count(c => c.IsCollected);
                // Share of items with IsCollected set, e.g. 3 of 12 gives 0.25; an empty Items
                // list gives 0f/0, which is NaN.
                return (float) collectedCount / Items.Count;
            }
        }

        public bool HasTier(CityTier cityTier)
        {
            return TierCollections.ContainsKey(cityTier);
        }

        public int GetItemsCount(CityTier cityTier)
        {
            return GetItems(cityTier).Length;
        }

        public int GetCollectedItemsCount(CityTier cityTier)
        {
            return GetItems(cityTier).Count(c => c.IsCollected);
        }

        /// <summary>
        /// Counts items with a positive Amount, independent of IsCollected, so this and
        /// GetCollectedItemsCount can differ for the same tier.
        /// </summary>
        public int GetCollectedItemsByAmountCount(CityTier cityTier)
        {
            return GetItems(cityTier).Count(c => c.Amount > 0);
        }

        public bool AreAllItemsCollectedByAmount(CityTier cityTier)
        {
            return GetItems(cityTier).All(c => c.Amount > 0);
        }

        /// <summary>
        /// Deferred: the IsCollected filter runs each time the result is enumerated, not when this
        /// method returns.
        /// </summary>
        public IEnumerable<CollectionItem> GetUncollectedItems(CityTier cityTier)
        {
            return GetItems(cityTier).Where(x => !x.IsCollected);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a tier no item has, and every per-tier method shares
        /// that precondition, so check HasTier first.
        /// </summary>
        public CollectionItem[] GetItems(CityTier cityTier)
        {
            return TierCollections[cityTier].Items;
        }

        /// <summary>
        /// Flattens the tier groups, so it holds the same items as Items, arranged by tier group.
        /// </summary>
        public CollectionItem[] GetAllItems()
        {
            return TierCollections.SelectMany(t => t.Value.Items).ToArray();
        }

        public CollectionItem GetItemById(int id)
        {
            // Throws InvalidOperationException when no item has the id; with duplicate ids the
            // first in Items wins, and TryGetItemById is the non-throwing form.
            return Items.First(x => x.Id == id);
        }

        public bool TryGetItemById(int id, out CollectionItem collectionItem)
        {
            collectionItem = Items.FirstOrDefault(x => x.Id == id);
            return collectionItem != null;
        }

        public bool HasItems()
        {
            return Items.Any();
        }
        
        public bool HasItems(System.Func<CollectionItem, bool> predicate)
        {
            return Items.Any(predicate);
        }

        public CollectionItem[] GetSortedItems(int collectionNumber)
        {
            // Keeps only items with the given CollectionNumber, passes them to SortCollectionItems
            // with CollectionType.Card and copies the result into a new array; no match gives an
            // empty array.
            return Items
                .Where(x => x.CollectionNumber == collectionNumber)
                .ToArray()
                .SortCollectionItems(CollectionType.Card)
                .ToArray();
        }
    }
}
