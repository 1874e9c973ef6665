/*
 * Thread-safe multiset that counts how often each value was added. Every method holds the same
 * lock, and a value whose count reaches zero leaves the dictionary.
 */
using System.Collections.Generic;

namespace BB.Utils
{
    public class ItemsCounter<T>
    {
        private readonly Dictionary<T, int> _items;
        private readonly object _sync;

        public ItemsCounter()
        {
            _items = new Dictionary<T, int>();
            _sync = new object();
        }

        public void Add(T item)
        {
            lock (_sync)
            {
                if (_items.ContainsKey(item))
                {
                    _items[item]++;
                }
                else
                {
                    _items[item] = 1;
                }
            }
        }

        public void Remove(T item)
        {
            lock (_sync)
            {
                if (_items.TryGetValue(item, out var count))
                {
                    _items[item]--;
                    count--;
                }

                // An absent item leaves count at 0, so removing it is a no-op; a present one is
                // dropped once its count reaches 0.
                if (count <= 0)
                    _items.Remove(item);
            }
        }

        public int Count(T item)
        {
            int result;
            lock (_sync)
            {
                // TryGetValue sets result to 0 for absent items.
                _items.TryGetValue(item, out result);
            }

            return result;
        }
    }
}
