using System.Collections;
using System.Collections.Generic;

namespace BB.Bingo.Common.Nodes
{
    /// <summary>
    /// A collection kept in the comparer's order: each item is inserted after the items that
    /// compare equal to it, so equal items keep the order they were added in.
    /// </summary>
    public class SortedCollection<T> : ICollection<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly IComparer<T> _comparer;

        public SortedCollection(IComparer<T> comparer)
        {
            _comparer = comparer ?? Comparer<T>.Default;
        }

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            var index = _items.Count;
            while (index > 0 && _comparer.Compare(_items[index - 1], item) > 0)
            {
                index--;
            }

            _items.Insert(index, item);
        }

        public void Clear() => _items.Clear();

        public bool Contains(T item) => _items.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public bool Remove(T item) => _items.Remove(item);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
