/*
 * Badge that holds an integer item figure next to its type, with equality and hash codes extended
 * so badges differ when that figure differs.
 */
using BB.Utils;

namespace BB.Features.FeaturedDocks.Models
{
    public class AvailableItemBadge : Badge
    {
        public readonly int AvailableItem;
    
        public AvailableItemBadge(CardInfo.BadgeType type, int availableItem)
            : base(type)
        {
            AvailableItem = availableItem;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (base.GetHashCode() * 397) ^ AvailableItem;
            }
        }

        protected override bool EqualsInternal(object obj)
        {
            if (!base.EqualsInternal(obj))
                return false;

            // Equals has already matched runtime types, so the cast succeeds there; the null test
            // guards other callers.
            var other = obj as AvailableItemBadge;
            return other != null && AvailableItem == other.AvailableItem;
        }
    }
}
