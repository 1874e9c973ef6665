/*
 * Inserts items into already sorted lists while keeping them sorted and returns the index used,
 * and turns string-to-sequence pairs into a dictionary of lists.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace BB.Utils
{
    public static class CollectionsExtensions
    {
        public static int AddSorted<T>(this List<T> @this, T item) 
            where T : IComparable<T>
        {
            if (@this.Count == 0)
            {
                @this.Add(item);
                return 0;
            }
            
            // Fast paths: an item not smaller than the last goes to the end, so equal items keep
            // insertion order there, and one not larger than the first goes to the front. Only
            // other items trigger a binary search.
            if (@this[@this.Count-1].CompareTo(item) <= 0)
            {
                @this.Add(item);
                return @this.Count - 1;
            }
            
            if (@this[0].CompareTo(item) >= 0)
            {
                @this.Insert(0, item);
                return 0;
            }
            
            var index = @this.BinarySearch(item);
            // A negative result is the complement of the first larger element's index: inserting 4
            // into [1,3,5] gives ~2, so index 2.
            if (index < 0)
                index = ~index;
            
            @this.Insert(index, item);
            return index;
        }

        public static int AddSorted<T>(this List<T> @this, T item, IComparer<T> comparer)
        {
            if (@this.Count == 0)
            {
                @this.Add(item);
                return 0;
            }
            
            if (comparer.Compare(@this[@this.Count-1], item) <= 0)
            {
                @this.Add(item);
                return @this.Count - 1;
            }
            
            if (comparer.Compare(@this[0], item) >= 0)
            {
                @this.Insert(0, item);
                return 0;
            }
            
            var index = @this.BinarySearch(item, comparer);
            if (index < 0)
                index = ~index;
            
            @this.Insert(index, item);
            return index;
        }

        public static Dictionary<string, List<string>> ToDictionary(
            this IEnumerable<KeyValuePair<string, IEnumerable<string>>> collection)
        {
            // A null source yields an empty dictionary and a null value sequence an empty list;
            // duplicate keys throw from ToDictionary.
            return collection != null
                ? collection.ToDictionary(p => p.Key, p => p.Value?.ToList() ?? new List<string>())
                : new Dictionary<string, List<string>>();
        }
    }
}
