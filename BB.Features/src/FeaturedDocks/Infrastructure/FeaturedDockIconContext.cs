/*
 * Pairs a dock item with the icon component that shows it and gives the pair value equality, so
 * equal pairs can be used as dictionary keys, as the providers holder does. Two contexts are equal
 * when both items and both components are equal by their own Equals, and the hash mixes the two
 * member hashes. Item equality covers its mutable fields, so an Item must not be changed while its
 * context is stored as a key, or the stored hash no longer matches.
 */
using System;

using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;

namespace BB.Features.FeaturedDocks.Infrastructure {
    public class FeaturedDockIconContext : IEquatable<FeaturedDockIconContext>
    {
        public readonly Item Item;
        public readonly IFeaturedDockIconComponent IconComponent;

        public FeaturedDockIconContext(
            Item item,
            IFeaturedDockIconComponent iconComponent)
        {
            Item = item;
            IconComponent = iconComponent;
        }

        public bool Equals(FeaturedDockIconContext other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Item, other.Item) && Equals(IconComponent, other.IconComponent);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() &&
                Equals((FeaturedDockIconContext)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Item != null ? Item.GetHashCode() : 0;
                // A null member adds 0, so a context with both members null hashes to 0.
                hashCode = (hashCode * 397) ^ (IconComponent != null ? IconComponent.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
