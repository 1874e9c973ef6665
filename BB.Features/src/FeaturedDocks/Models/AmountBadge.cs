/*
 * Badge that carries an integer count alongside its type; equality and hashing both include the
 * count.
 */
using BB.Utils;

namespace BB.Features.FeaturedDocks.Models
{
    public class AmountBadge : Badge
    {
        public readonly int Amount;

        public AmountBadge(CardInfo.BadgeType type, int amount)
            : base(type)
        {
            Amount = amount;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps type and count bits apart, and unchecked
                // lets the product wrap.
                return (base.GetHashCode() * 397) ^ Amount;
            }
        }

        protected override bool EqualsInternal(object obj)
        {
            if (!base.EqualsInternal(obj))
                return false;

            var other = obj as AmountBadge;
            return other != null && Amount == other.Amount;
        }
    }
}
