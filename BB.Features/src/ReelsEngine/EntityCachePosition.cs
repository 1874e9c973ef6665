/*
 * An immutable reel and line pair with value equality, so it can serve as a dictionary or set key.
 */
using System;

namespace BB.Features.ReelsEngine
{
    public class EntityCachePosition : IEquatable<EntityCachePosition>
    {
        public readonly int ReelIndex;
        public readonly int LineIndex;

        public EntityCachePosition(int reelIndex, int lineIndex)
        {
            ReelIndex = reelIndex;
            LineIndex = lineIndex;
        }

        public bool Equals(EntityCachePosition other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Two positions are equal when both indexes match, whichever instances they are.
            return ReelIndex == other.ReelIndex && LineIndex == other.LineIndex;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is EntityCachePosition && Equals((EntityCachePosition) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (ReelIndex * 397) ^ LineIndex;
            }
        }
    }
}
