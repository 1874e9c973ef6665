/*
 * Sorting extensions for collection items. Items are first ordered by CollectionNumber and
 * grouped, so groups come out in ascending collection order. Within each group, puzzle-type
 * collections are ordered by Number, while card collections are split into gift-type and shadow
 * buckets. Results are built lazily through LINQ and computed only when enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City.Models;

namespace BB.Features.Models.Collections
{
    public static class CollectionItemsExtensions
    {
        /// <summary>
        /// Every collection type other than Card takes the puzzle path, so the default argument
        /// selects card sorting.
        /// </summary>
        public static IEnumerable<CollectionItem> SortCollectionItems(this IEnumerable<CollectionItem> sourceList, CollectionType collectionType = CollectionType.Card)
        {
            if (collectionType != CollectionType.Card)
            {
                return sourceList.SortCollectionPuzzles();
            }
            
            return sourceList.SortCollectionCards();
        }

        private static IEnumerable<CollectionItem> SortCollectionPuzzles(this IEnumerable<CollectionItem> sourceList)
        {
            // GroupBy keeps keys in order of first appearance, so after the OrderBy the groups
            // come in ascending CollectionNumber; for example, numbers 2, 1, 2 yield group 1, then
            // group 2 with both of its items in input order.
            return sourceList.OrderBy(x => x.CollectionNumber)
                .GroupBy(x => x.CollectionNumber)
                .SelectMany(SortCollectionPuzzlesByCollectionNumber);
        }

        private static IEnumerable<CollectionItem> SortCollectionPuzzlesByCollectionNumber(IEnumerable<CollectionItem> sourceList)
        {
            // OrderBy is stable, so items with equal Number keep their input order.
            return sourceList.OrderBy(x => x.Number);
        }

        private static IEnumerable<CollectionItem> SortCollectionCards(this IEnumerable<CollectionItem> sourceList)
        {
            return sourceList.OrderBy(x => x.CollectionNumber)
                .GroupBy(x => x.CollectionNumber)
                .SelectMany(SortCollectionCardsByCollectionNumber);
        }

        /// <summary>
        /// Output order is AlwaysGiftable, then shadow, then non-shadow Giftable, then all the
        /// rest. Only the shadow and Giftable buckets are sorted by cost and Id. The other two
        /// keep their input order.
        /// </summary>
        private static IEnumerable<CollectionItem> SortCollectionCardsByCollectionNumber(IEnumerable<CollectionItem> sourceList)
        {
            var alwaysGiftableList = new List<CollectionItem>();
            var collectableShadowList = new List<CollectionItem>();
            var collectableList = new List<CollectionItem>();
            var collectableNumerableList = new List<CollectionItem>();

            foreach (var collectionItem in sourceList)
            {
                // Gift type is checked before the shadow flag, so an AlwaysGiftable shadow item
                // lands in the first bucket.
                if (collectionItem.GiftType == CollectionGiftType.AlwaysGiftable)
                {
                    alwaysGiftableList.Add(collectionItem);
                    continue;
                }

                if (collectionItem.IsShadow)
                {
                    collectableShadowList.Add(collectionItem);
                    continue;
                }

                if (!collectionItem.IsShadow && collectionItem.GiftType == CollectionGiftType.Giftable)
                {
                    collectableList.Add(collectionItem);
                    continue;
                }

                // Items whose gift type is neither AlwaysGiftable nor Giftable, and which are
                // not shadows, end up here.
                collectableNumerableList.Add(collectionItem);
            }
            
            // List.Sort uses CollectionItem.CompareTo and is not stable, which only matters for
            // items with both equal cost and equal Id.
            collectableShadowList.Sort();
            collectableList.Sort();
            
            // Capacity is the sum of the four bucket sizes, so the AddRange calls need no
            // resizing.
            var list = new List<CollectionItem>(alwaysGiftableList.Count + collectableShadowList.Count + collectableList.Count + collectableNumerableList.Count);

            list.AddRange(alwaysGiftableList);
            list.AddRange(collectableShadowList);
            list.AddRange(collectableList);
            list.AddRange(collectableNumerableList);
            
            return list;
        }
    }
}
