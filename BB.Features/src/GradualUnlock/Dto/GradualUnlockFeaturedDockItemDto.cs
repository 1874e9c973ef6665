/*
 * Gives the featured-dock item DTO value equality on its type and id, so two instances with the
 * same pair compare equal and hash alike.
 */
using System;
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.GradualUnlock.Dto
{
    [Serializable]
    internal class GradualUnlockFeaturedDockItemDto : ItemDto, IEquatable<GradualUnlockFeaturedDockItemDto>
    {
        public bool Equals(GradualUnlockFeaturedDockItemDto other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only type and id take part; any other state on the item is ignored.
            return type == other.type && id == other.id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime type match is required, so a subclass instance never equals this type
            // even with matching type and id.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((GradualUnlockFeaturedDockItemDto) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR mixes the two fields. A null type contributes
                // 0. unchecked keeps the product wrapping instead of throwing on overflow.
                return ((type != null ? type.GetHashCode() : 0) * 397) ^ id;
            }
        }
    }
}
