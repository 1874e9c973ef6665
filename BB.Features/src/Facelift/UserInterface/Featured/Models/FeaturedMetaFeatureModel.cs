/*
 * Abstract base for meta-feature models that adds a fixed MetaFeatureTypes value to the shared
 * item fields. Subclasses supply the type through the constructor and extend its equality and
 * hash.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
    public abstract class FeaturedMetaFeatureModel
        : FeaturedModel
    {
        public readonly MetaFeatureTypes Type;
        
        protected FeaturedMetaFeatureModel(Item item, MetaFeatureTypes type)
            : base(item)
        {
            Type = type;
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
            
            // Requiring identical runtime types keeps a ChefFeaturedModel from equalling a
            // different subclass that happens to share the base fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            
            return Equals((FeaturedMetaFeatureModel)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Type;
                
                return hashCode;
            }
        }
        
        protected bool Equals(FeaturedMetaFeatureModel other)
        {
            // The type is checked after base.Equals, which compares the item fields.
            return base.Equals(other) && Type == other.Type;
        }
    }
}
