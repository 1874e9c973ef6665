/*
 * Value key for a featured dock icon, built from an item's Type, Id and SubTypeId. Two identifiers
 * whose three fields match compare equal and hash alike, so they can serve as dictionary or set
 * keys. Equality also requires the same runtime type, so a subclass instance never equals a base
 * instance.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks.Infrastructure
{
    public class FeaturedDockIconIdentifier
    {
        public readonly ItemType Type;
        public readonly int Id;
        public readonly int SubTypeId;
        
        public FeaturedDockIconIdentifier(Item item) => 
            (Type, Id, SubTypeId) = (item.Type, item.Id, item.SubTypeId);

        /// <summary>
        /// Compares fields only; the caller must pass a non-null other.
        /// </summary>
        protected bool Equals(FeaturedDockIconIdentifier other)
        {
            return Type == other.Type && Id == other.Id && SubTypeId == other.SubTypeId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            
            return Equals((FeaturedDockIconIdentifier) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in by multiplying by 397 and XORing. The unchecked block
                // makes overflow wrap instead of throwing.
                var hashCode = (int) Type;
                hashCode = (hashCode * 397) ^ Id;
                hashCode = (hashCode * 397) ^ SubTypeId;
                return hashCode;
            }
        }
    }
}
