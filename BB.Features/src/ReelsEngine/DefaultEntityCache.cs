/*
 * Stores entities in one dictionary per reel, keyed by line index. It answers lookups by single
 * position and by whole reel, and in reverse from an entity to every position that holds it. The
 * reel count is fixed at construction. Line keys are not bounded, so any integer line can be
 * stored.
 */
using System.Collections.Generic;
using System.Linq;
using Monosyne.Entities;
using Monosyne;

namespace BB.Features.ReelsEngine
{
    public class DefaultEntityCache : IEntityCache
    {
        public DefaultEntityCache(int reelCount)
        {
            // Every reel gets its own empty dictionary up front, so the indexers never meet a null
            // reel slot.
            _cache = new IDictionary<int, Entity>[reelCount];
            for (var reelIndex = 0; reelIndex < reelCount; reelIndex++)
            {
                _cache[reelIndex] = new Dictionary<int, Entity>();
            }
            
        }

        #region Implementation of IEntityCache

        public Entity this[int reelIndex, int lineIndex]
        {
            // Throws when the line was never set; TryGetEntity is the read that does not throw.
            get => _cache[reelIndex][lineIndex];
            set => _cache[reelIndex][lineIndex] = value;
        }

        /// <summary>
        /// Builds a new array on each call, in the dictionary's value order, which need not match
        /// line order.
        /// </summary>
        public Entity[] this[int reelIndex] => _cache[reelIndex].Values.ToArray();

        public bool TryGetEntity(int reelIndex, int lineIndex, out Entity entity)
        {
            entity = null;
            // Only the upper bound of reelIndex is checked; an unset line gives false with entity
            // left null.
            return _cache.Length > reelIndex && _cache[reelIndex].TryGetValue(lineIndex, out entity);
        }

        public bool TryGetEntities(int reelIndex, out Entity[] entities)
        {
            entities = null;
            if (_cache.Length > reelIndex)
            {
                // An existing reel with no lines still returns true, with an empty array.
                entities = _cache[reelIndex].Values.ToArray();
                return true;
            }
            return false;
        }

        public Point[] GetCachedPositions(Entity entity)
        {
            var result = new List<Point>();

            for (int reelIndex = 0; reelIndex < _cache.Length; reelIndex++)
            {
                foreach (var line in _cache[reelIndex])
                {
                    if (ReferenceEquals(line.Value, entity))
                    {
                        result.Add(new Point(reelIndex, line.Key));
                    }
                }
            }

            return result.ToArray();
        }

        #endregion
        

        #region Private fields

        private readonly IDictionary<int, Entity>[] _cache;

        #endregion
    }
}
