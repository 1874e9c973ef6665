/*
 * Wraps a generic Dictionary so that each operation takes one private lock, does its whole read or
 * change of the inner dictionary, and releases it. Because every member shares that lock, no two
 * calls interleave, and check-then-act steps such as TryAdd and TryRemove behave as single
 * operations.
 */
using System.Collections.Generic;

namespace Core.Utils
{
    /// <summary>
    /// Uses the same interface as the ConcurrentDictionary through in .Net Framework
    /// Used for .NET Standard Compatibility
    /// 
    /// NOTE: Only Implemented minimum number of methods needed to compile. You must
    /// add missing methods if other modules use them.
    /// </summary>
    public class ConcurrentDictionary<TKey, TValue>
    {
        /// <summary>
        /// Starts with capacity 10 and a null comparer, which Dictionary treats as the default
        /// equality comparer for TKey.
        /// </summary>
        public ConcurrentDictionary()
            : this(10, null)
        {
        }

        /// <summary>
        /// The one lock that guards every access to _dictionary; being private, outside code cannot
        /// take it.
        /// </summary>
        private readonly object _syncRoot = new object();
        private readonly Dictionary<TKey, TValue> _dictionary;

        public ConcurrentDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            _dictionary = new Dictionary<TKey, TValue>(capacity, comparer);
        }

        public TValue this[TKey key]
        {
            get
            {
                TValue result;
                lock (_syncRoot)
                {
                    // A missing key throws KeyNotFoundException from the inner dictionary, inside
                    // the lock.
                    result = _dictionary[key];
                }

                return result;
            }
            set
            {
                lock (_syncRoot)
                {
                    _dictionary[key] = value;
                }
            }
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _dictionary.Clear();
            }
        }

        public bool ContainsKey(TKey key)
        {
            bool contains;
            lock (_syncRoot)
            {
                contains = _dictionary.ContainsKey(key);
            }

            return contains;
        }

        public bool TryAdd(TKey key, TValue value)
        {
            bool added;
            lock (_syncRoot)
            {
                // The check and the add run under the same lock, so if two callers add the same
                // key only one succeeds; the other gets false and the first value stays.
                added = !_dictionary.ContainsKey(key);
                if (added)
                {
                    _dictionary.Add(key, value);
                }
            }

            return added;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            bool result;
            lock (_syncRoot)
            {
                result = _dictionary.TryGetValue(key, out value);
            }

            return result;
        }

        public bool TryRemove(TKey key, out TValue value)
        {
            bool removed;
            lock (_syncRoot)
            {
                // For a missing key, value is set to default(TValue) and false is returned.
                removed = _dictionary.TryGetValue(key, out value);
                if (removed)
                {
                    _dictionary.Remove(key);
                }
            }

            return removed;
        }
    }
}
