/*
 * Base for achievement badges. It holds type, feature id and amount, and derives a display ratio
 * from whether the badge is active and whether its amount is shown. Active badges come from the
 * protected three-argument constructor. The parameterless constructor leaves IsActive false and
 * every field at its default, which is what EmptyAchievementBadge relies on.
 */
namespace BB.Features.AchievementBadges.Badges
{
    public abstract class AchievementBadgeBase
    {
        private const float InactiveRatio = 0f;

        public readonly bool IsActive;
        
        public readonly AchievementBadgeType Type;
        public readonly int FeatureId;
        public readonly int Amount;

        protected abstract float ActiveRatio { get; }
        protected abstract float ActiveWithAmountRatio { get; }

        protected AchievementBadgeBase(AchievementBadgeType type, int featureId, int amount)
        {
            IsActive = true;
            Type = type;
            FeatureId = featureId;
            Amount = amount;
        }

        protected AchievementBadgeBase()
        {
        }

        /// <summary>
        /// An amount is shown only when it is above 1. Subclasses may override this rule.
        /// </summary>
        public virtual bool ShowAmount => Amount > 1;

        public virtual float Ratio
        {
            get
            {
                if (!IsActive)
                {
                    return InactiveRatio;
                }

                // An album badge with amount 3 shows its amount and returns ActiveWithAmountRatio,
                // which is 2. With amount 1 it returns ActiveRatio, which is 1. An inactive badge
                // always returns 0.
                return ShowAmount ? ActiveWithAmountRatio : ActiveRatio;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime type check runs before the protected Equals, so overrides can cast the
            // other badge to their own type.
            return obj.GetType() == GetType() && Equals((AchievementBadgeBase) obj);
        }

        public override int GetHashCode()
        {
            // The hash is built with multiply-by-23, add steps starting from 17. Unchecked lets
            // the product wrap around on overflow instead of throwing.
            unchecked
            {
                var hashCode = 17;
                hashCode = hashCode * 23 + Type.GetHashCode();
                hashCode = hashCode * 23 + FeatureId.GetHashCode();
                hashCode = hashCode * 23 + Amount.GetHashCode();
                return hashCode;
            }
        }

        protected virtual bool Equals(AchievementBadgeBase other)
        {
            // Type is not compared here. The runtime type check above already separates album
            // badges from chef badges.
            return FeatureId == other.FeatureId && Amount == other.Amount;
        }
    }
}
