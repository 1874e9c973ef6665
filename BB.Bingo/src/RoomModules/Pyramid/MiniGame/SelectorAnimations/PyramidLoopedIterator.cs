/*
 * Walks a list back and forth and turns at each end without repeating the end item, so for [a, b,
 * c] successive GetNext calls yield a, b, c, b, a, b, c. Position and direction persist between
 * calls, and each new instance starts at index 0.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations
{
    class PyramidLoopedIterator<T>
    {
        private readonly IReadOnlyList<T> _list;
        private int _nextIndex;
        private int _currentIncrement = 1;

        public PyramidLoopedIterator(IReadOnlyList<T> list)
        {
            _list = list;
        }

        public T GetNext()
        {
            var item = _list[_nextIndex];
            _nextIndex += _currentIncrement;

            if (_nextIndex >= _list.Count)
            {
                _currentIncrement = -1;
                // Steps back past the item just returned: with count 3 the index 3 becomes 1.
                _nextIndex += 2 * _currentIncrement;
            }
            else if (_nextIndex < 0)
            {
                _currentIncrement = 1;
                _nextIndex += 2 * _currentIncrement;
            }

            return item;
        }
    }
}
