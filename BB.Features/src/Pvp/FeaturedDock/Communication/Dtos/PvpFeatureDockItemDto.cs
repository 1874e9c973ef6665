/*
 * Gives PvP dock items value equality based only on type and id. Two items for the same event
 * compare equal even when their data blocks differ.
 */
using System;
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.Pvp.FeaturedDock.Communication.Dtos
{
    internal class PvpFeatureDockItemDto : ItemDto, IEquatable<PvpFeatureDockItemDto>
    {
        public bool Equals(PvpFeatureDockItemDto other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return type == other.type && id == other.id;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so this overload never treats an instance of a
            // derived type as equal.
            if (obj.GetType() != GetType()) return false;
            return Equals((PvpFeatureDockItemDto) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // `*` binds tighter than `^`, so this is (type hash * 397) XOR id. `unchecked`
                // lets the product wrap on overflow even in a checked build.
                return (type != null ? type.GetHashCode() : 0) * 397 ^ id;
            }
        }
    }
}
