/*
 * Value key for a lobby widget, copied once from a FeaturedMetaEventModel. Two keys are equal when
 * they share a runtime type, Type, Id and SubTypeId, and the hash mixes those same three fields.
 */
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal class MetaEventsLobbyWidgetIdentifier
    {
        public readonly MetaEventTypes Type;
        public readonly int Id;
        public readonly int SubTypeId;

        public MetaEventsLobbyWidgetIdentifier(FeaturedMetaEventModel featuredModel)
        {
            Type = featuredModel.Type;
            Id = featuredModel.Id;
            SubTypeId = featuredModel.SubTypeId;
        }

        public override bool Equals(object obj)
        {
            // A null argument is never equal. A subclass instance is unequal even with the same
            // fields.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((MetaEventsLobbyWidgetIdentifier)obj);
        }

        public override int GetHashCode()
        {
            // Overflow wraps here. For example, Type value 2, Id 5 and SubTypeId 1 give 2*397=794,
            // 794^5=799, 799*397=317203 and 317203^1=317202.
            unchecked
            {
                var hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ Id;
                hashCode = (hashCode * 397) ^ SubTypeId;
                return hashCode;
            }
        }

        private bool Equals(MetaEventsLobbyWidgetIdentifier other)
        {
            return Type == other.Type && Id == other.Id && SubTypeId == other.SubTypeId;
        }
    }
}
