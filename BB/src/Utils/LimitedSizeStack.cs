/*
 * Stack holding at most maxSize items in a linked list whose first node is the top; pushing past
 * the limit discards the oldest item from the bottom.
 */
using System;
using System.Collections.Generic;

namespace BB.Utils
{
    public class LimitedSizeStack<T>
    {
        private readonly int _maxSize;
        private readonly LinkedList<T> _linkedList;

        public LimitedSizeStack(int maxSize)
        {
            _maxSize = maxSize;
            _linkedList = new LinkedList<T>();
        }

        public int Count
        {
            get { return _linkedList.Count; }
        }

        public void Push(T item)
        {
            _linkedList.AddFirst(item);
            // E.g. maxSize 2 and pushing a, b, c leaves c, b; with maxSize 0 or less each pushed
            // item is dropped at once.
            if (_linkedList.Count > _maxSize)
            {
                _linkedList.RemoveLast();
            }
        }

        public T Pop()
        {
            // Peek throws "Stack empty." before RemoveFirst runs.
            var value = Peek();
            _linkedList.RemoveFirst();
            return value;
        }

        public T Peek()
        {
            var list = _linkedList.First;
            if (list == null)
            {
                throw new InvalidOperationException("Stack empty.");
            }

            return list.Value;
        }

        public void Clear()
        {
            _linkedList.Clear();
        }
    }
}
