/*
 * Stores entities by reel and line, and reads a single cell or a whole reel, with Try forms and
 * cached positions for each entity.
 */
using Monosyne;
using Monosyne.Entities;

namespace BB.Features.ReelsEngine
{
    public interface IEntityCache
    {
        Entity this[int reelIndex, int lineIndex] { get; set; }
        Entity[] this[int reelIndex] { get; }

        bool TryGetEntity(int reelIndex, int lineIndex, out Entity entity);
        bool TryGetEntities(int reelIndex, out Entity[] entities);
        Point[] GetCachedPositions(Entity entity);
    }
}
