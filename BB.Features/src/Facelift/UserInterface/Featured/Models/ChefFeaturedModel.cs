/*
 * Holds the chef feature's extra dock data on top of the shared meta-feature fields, read once
 * from an Item with the type fixed to Chef. Equality and hashing extend the base chain:
 * Equals(object) rejects other runtime types, then the typed overload compares the base fields
 * before the six chef values.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
    public class ChefFeaturedModel
        : FeaturedMetaFeatureModel
    {
        public readonly FeaturedDocksBonusModel Bonus;
        public readonly FeaturedDocksPantryPassTooltipsModel TooltipsPantryPass;
        public readonly ChefGardenStatusModel GardenStatus;
        public readonly ChefMissionInfoModel ChefMissionStatus;
        public readonly System.Collections.Generic.IReadOnlyCollection<ChefPantryPassModel> ChefPantryPasses;
        public readonly ChefPantryPassBenefitModel ChefPantryPassBenefit;

        public ChefFeaturedModel(Item item)
            : base(item, MetaFeatureTypes.Chef)
        {
            Bonus = item.Bonus;
            TooltipsPantryPass = item.TooltipsPantryPass;
            GardenStatus = item.GardenStatus;
            ChefMissionStatus = item.ChefMissionStatus;
            ChefPantryPasses = item.ChefPantryPasses;
            ChefPantryPassBenefit = item.ChefPantryPassBenefit;
        }
        
        /// <summary>
        /// The null-conditional makes a missing ChefMissionStatus yield false instead of throwing.
        /// </summary>
        public bool IsChefMissionInProgress => ChefMissionStatus?.Mission.State == ChefMissionState.InProgress;
        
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
            
            // The cast selects the protected ChefFeaturedModel overload, whose base.Equals call
            // resolves to the FeaturedMetaFeatureModel overload and from there to FeaturedModel's,
            // so the fields at every level are checked.
            return Equals((ChefFeaturedModel)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs the next field, with null counting as 0;
                // unchecked lets the product wrap on overflow instead of throwing in a checked
                // build.
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ (Bonus != null ? Bonus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TooltipsPantryPass != null ? TooltipsPantryPass.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (GardenStatus != null ? GardenStatus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ChefMissionStatus != null ? ChefMissionStatus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ChefPantryPasses != null ? ChefPantryPasses.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ChefPantryPassBenefit != null ? ChefPantryPassBenefit.GetHashCode() : 0);
                
                return hashCode;
            }
        }

        protected bool Equals(ChefFeaturedModel other)
        {
            // Fields go through static object.Equals, which handles nulls on either side and
            // otherwise defers to each value's own Equals; for ChefPantryPasses that is whatever
            // the collection type defines.
            return base.Equals(other) &&
                    Equals(Bonus, other.Bonus) &&
                    Equals(TooltipsPantryPass, other.TooltipsPantryPass) &&
                    Equals(GardenStatus, other.GardenStatus) &&
                    Equals(ChefMissionStatus, other.ChefMissionStatus) &&
                    Equals(ChefPantryPasses, other.ChefPantryPasses) &&
                    Equals(ChefPantryPassBenefit, other.ChefPantryPassBenefit);
        }
    }
}
