/*
 * Keeps observable priority items sorted by their own CompareTo order, which puts available items
 * first and then the highest priority. Any add, successful remove or item change raises one
 * PropertyChanged. Each item subscribes to the set on Add and unsubscribes on Remove. When an
 * item's availability flips, the set checks the order and sorts only if needed. The pair of set id
 * and priority acts as a key: Add rejects a duplicate pair, and FindItemFor looks an item up by
 * that pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BB.Utils;

namespace BB.Bingo.Common.PriorityItemsService
{
    internal class PriorityItemsSet<TPriority>
        :IObservableItem
        where TPriority : IComparable
    {
        public event Action PropertyChanged = () => { };

        public PriorityItemsSet(int capacity = 0)
        {
            _collection = new List<ObservablePriorityItem<TPriority>>(capacity);
        }

        public int Count => _collection.Count;

        public ObservablePriorityItem<TPriority> this[int index] => _collection[index];

        /// <summary>
        /// Only the priority is compared with the first item, so any item sharing the top priority
        /// counts as top, even from another set. An empty set gives false.
        /// </summary>
        public bool IsTop(ObservablePriorityItem<TPriority> item)
        {
            return _collection.Count > 0 && IsPriorityEquals(_collection.First(), item);
        }

        /// <summary>
        /// Enumerable.First throws InvalidOperationException on an empty set, so check Count first.
        /// </summary>
        public TPriority GetTopPriority()
        {
            return _collection.First().Priority;
        }

        public void Add(ObservablePriorityItem<TPriority> item)
        {
            // Priorities match through CompareTo, so two priorities that compare as 0 clash even
            // if Equals would differ.
            if (IsItemContains(item))
            {
                throw new InvalidOperationException($"Item with setId: {item.SetId} and priority: {item.Priority} already has been added!");
            }

            item.PropertyChanged += OnCollectionItemChanged;

            _collection.AddSorted(item);

            PropertyChanged();
        }

        public bool Remove(ObservablePriorityItem<TPriority> item)
        {
            // List.Remove uses Equals, which this item type does not override, so only the same
            // instance is removed, not another one with the same key.
            if (_collection.Remove(item))
            {
                item.PropertyChanged -= OnCollectionItemChanged;

                PropertyChanged();

                return true;
            }

            return false;
        }

        public ObservablePriorityItem<TPriority> FindItemFor(string setId, TPriority priority)
        {
            return _collection.FirstOrDefault(i => i.SetId == setId && IsPriorityEquals(i.Priority, priority));
        }

        private void OnCollectionItemChanged()
        {
            // Sorting only when out of order keeps items that compare equal from being reshuffled
            // by the unstable List.Sort.
            if (!IsSorted())
            {
                _collection.Sort();
            }

            PropertyChanged();
        }

        private bool IsSorted()
        {
            for (var i = 1; i < _collection.Count; i++)
            {
                if (_collection[i - 1].CompareTo(_collection[i]) > 0)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsPriorityEquals(ObservablePriorityItem<TPriority> item1, ObservablePriorityItem<TPriority> item2)
        {
            return IsPriorityEquals(item1.Priority, item2.Priority);
        }

        private static bool IsPriorityEquals(TPriority priority1, TPriority priority2)
        {
            // Equality is CompareTo returning 0 rather than Equals, matching how the items
            // themselves order.
            return priority1.CompareTo(priority2) == 0;
        }

        private bool IsItemContains(ObservablePriorityItem<TPriority> item)
        {
            return _collection.Any(i => i.SetId == item.SetId && IsPriorityEquals(item, i));
        }

        private readonly List<ObservablePriorityItem<TPriority>> _collection;
    }
}
