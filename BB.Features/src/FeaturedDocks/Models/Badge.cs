/*
 * Base badge model identified by its type, with value equality that subclasses extend by
 * overriding EqualsInternal.
 */
namespace BB.Features.FeaturedDocks.Models
{
    using BB.Utils;

    public class Badge
    {
        public readonly CardInfo.BadgeType Type;

        public Badge(CardInfo.BadgeType type)
        {
            Type = type;
        }

        public sealed override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (this == obj)
                return true;

            // Requiring identical runtime types keeps equality symmetric, so a plain Badge never
            // equals an AmountBadge of the same type.
            return obj.GetType() == GetType() && EqualsInternal(obj);
        }

        public override int GetHashCode()
        {
            return (int)Type;
        }

        protected virtual bool EqualsInternal(object obj)
        {
            var other = obj as Badge;

            return other != null && other.Type == Type;
        }
    }
}
