/*
 * A value key made from a meta-feature model's Type, Id and SubTypeId, used to look up widget
 * contexts. Identifiers built from different model instances with the same three values are equal
 * and hash alike.
 */
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal class MetaFeatureLobbyWidgetIdentifier
    {
        public readonly MetaFeatureTypes Type;
        public readonly int Id;
        public readonly int SubTypeId;

        public MetaFeatureLobbyWidgetIdentifier(FeaturedMetaFeatureModel featuredModel)
        {
            Type = featuredModel.Type;
            Id = featuredModel.Id;
            SubTypeId = featuredModel.SubTypeId;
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

            // The exact type must match, so an instance of a derived type never equals a base
            // instance even when the fields agree.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MetaFeatureLobbyWidgetIdentifier)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: Type 1, Id 2 and SubTypeId 3 give (1*397)^2 = 399, then (399*397)^3 =
                // 158403^3 = 158400. The unchecked block lets larger products wrap instead of
                // throwing.
                int hashCode = (int) Type;
                hashCode = (hashCode * 397) ^ Id;
                hashCode = (hashCode * 397) ^ SubTypeId;
                return hashCode;
            }
        }

        protected bool Equals(MetaFeatureLobbyWidgetIdentifier other)
        {
            // This overload is reached only through Equals(object), after the null and type
            // checks, so other is never null here.
            return Type == other.Type
                   && Id == other.Id
                   && SubTypeId == other.SubTypeId;
        }
    }
}
