/*
 * A chef badge that adds a subtype, cast from an int. Its subtype rather than its amount decides
 * whether the amount is shown and which ratio is used. Equality and hashing include the subtype.
 */
namespace BB.Features.AchievementBadges.Badges
{
    public class ChefAchievementBadge : AchievementBadgeBase
    {
        public readonly ChefAchievementBadgeSubtype Subtype;

        public ChefAchievementBadge(int chefId, int amount, int subtype) : base(
            AchievementBadgeType.Chef, chefId, amount)
        {
            // The cast does not validate the value. An unlisted int is stored as is and falls to
            // the default branches below.
            Subtype = (ChefAchievementBadgeSubtype) subtype;
        }

        /// <summary>
        /// Only cook-off badges show an amount, even when the amount is 1. A menu badge with amount
        /// 5 does not show it.
        /// </summary>
        public override bool ShowAmount => Subtype == ChefAchievementBadgeSubtype.CookOffCompleted;
        
        /// <summary>
        /// A SecretCategoryCompleted badge gives 2.5 and a MenuCompleted badge gives 1.
        /// CookOffCompleted never gets here, because ShowAmount selects ActiveWithAmountRatio
        /// instead, which is also 2.5.
        /// </summary>
        protected override float ActiveRatio => Subtype switch
        {
            ChefAchievementBadgeSubtype.SecretCategoryCompleted => 2.5f,
            _ => 1f,
        };

        protected override float ActiveWithAmountRatio => 2.5f;

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = hashCode * 23 + Subtype.GetHashCode();
                return hashCode;
            }
        }

        protected override bool Equals(AchievementBadgeBase other)
        {
            // The cast is safe because Equals(object) has already checked that both objects share
            // a runtime type.
            return base.Equals(other) && Subtype == ((ChefAchievementBadge) other).Subtype;
        }
    }
}
