/*
 * Locked garden spot that also records the category that must be unlocked. Equality adds a
 * category Id comparison to the base Id and position check. Two locked spots holding different
 * CategoryModel objects with the same Id are therefore equal.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenLockedSpot : ChefGardenSpot
    {
        public readonly CategoryModel RequiredUnlockedCategory;

        public ChefGardenLockedSpot(int id, int position, CategoryModel requiredUnlockedCategory) : base(id, position)
        {
            RequiredUnlockedCategory = requiredUnlockedCategory;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is ChefGardenLockedSpot other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplies the base hash by 397 and XORs in the category Id; unchecked lets the
                // overflow wrap.
                return (base.GetHashCode() * 397) ^ RequiredUnlockedCategory.Id;
            }
        }

        protected bool Equals(ChefGardenLockedSpot other)
        {
            return base.Equals(other) && RequiredUnlockedCategory.Id == other.RequiredUnlockedCategory.Id;
        }
    }
}
