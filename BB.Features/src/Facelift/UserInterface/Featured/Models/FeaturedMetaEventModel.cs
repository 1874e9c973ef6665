/*
 * Model for a timed meta event: the base item fields plus the mapped event type and the item's end
 * time, both of which join equality and the hash.
 */
using System;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
    public class FeaturedMetaEventModel
        : FeaturedModel
    {
        public readonly MetaEventTypes Type;
        public readonly DateTime EndTime;

        public FeaturedMetaEventModel(Item item, MetaEventTypes type)
            : base(item)
        {
            Type = type;
            EndTime = item.EndTime;
        }
        
        protected bool Equals(FeaturedMetaEventModel other)
        {
            // DateTime == compares ticks only, so two end times that differ only in Kind count as
            // equal.
            return base.Equals(other) && Type == other.Type && EndTime == other.EndTime;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }
            
            return Equals((FeaturedMetaEventModel)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                // Casting the enum feeds its underlying value into the same multiply-by-397 and
                // XOR chain that the base hash starts.
                hashCode = (hashCode * 397) ^ (int)Type;
                hashCode = (hashCode * 397) ^ EndTime.GetHashCode();
                
                return hashCode;
            }
        }
    }
}
