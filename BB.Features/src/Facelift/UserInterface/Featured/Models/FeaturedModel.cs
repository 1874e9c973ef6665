/*
 * Root of the featured models: it reads the common display and state fields from a source Item
 * once in the constructor and implements value equality over them. Subclasses chain to the
 * protected Equals and to GetHashCode, adding their own fields.
 */
using System.Collections.Generic;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
    public abstract class FeaturedModel
    {
        /// <summary>
        /// The source item stays reachable here but is left out of both Equals and GetHashCode.
        /// </summary>
        public readonly Item Legacy;

        public readonly int Id;
        public readonly string StringId;
        public readonly string AssetPath;
        public readonly int SubTypeId;
        public readonly bool IsExpired;
        public readonly IReadOnlyCollection<Badge> Badges;
        public readonly ItemLockState LockState;
        public readonly bool IsAvailable;

        /// <summary>
        /// Each field is read once, so later reassignments of the item's properties do not reach
        /// this model.
        /// </summary>
        protected FeaturedModel(Item item)
        {
            Legacy = item;
            
            Id = item.Id;
            StringId = item.StringId;
            AssetPath = item.ResourcePath;
            SubTypeId = item.SubTypeId;
            IsExpired = item.IsExpired;
            Badges = item.Badges;
            LockState = item.LockState;
            IsAvailable = item.IsAvailable;
        }
        
        protected bool Equals(FeaturedModel other)
        {
            // Strings compare by value. Badges goes through static object.Equals, so its result
            // follows the collection's own Equals.
            return Id == other.Id && StringId == other.StringId && AssetPath == other.AssetPath && SubTypeId == other.SubTypeId && IsExpired == other.IsExpired && Equals(Badges, other.Badges) && LockState == other.LockState && IsAvailable == other.IsAvailable;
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
            // Requiring an exact type match means a base-level comparison never equates two
            // different subclasses.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((FeaturedModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts from Id directly. Example: Id 1 with a null StringId gives 1 *
                // 397 ^ 0 = 397 after the second step.
                var hashCode = Id;
                hashCode = (hashCode * 397) ^ (StringId != null ? StringId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AssetPath != null ? AssetPath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ SubTypeId;
                hashCode = (hashCode * 397) ^ IsExpired.GetHashCode();
                hashCode = (hashCode * 397) ^ (Badges != null ? Badges.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) LockState;
                hashCode = (hashCode * 397) ^ IsAvailable.GetHashCode();
                return hashCode;
            }
        }
    }
}
