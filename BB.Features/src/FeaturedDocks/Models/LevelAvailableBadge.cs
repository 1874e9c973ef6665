/*
 * A badge that adds a level-available flag and extends both the base hash and the base equality.
 * Two badges match only when the base check passes, the other object is also this type, and the
 * flags agree.
 */
namespace BB.Features.FeaturedDocks.Models {
    public class LevelAvailableBadge : Badge
    {
        public readonly bool IsLevelAvailable;

        public LevelAvailableBadge(CardInfo.BadgeType type, bool isLevelAvailable) : base(type)
        {
            IsLevelAvailable = isLevelAvailable;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() * 397 ^ IsLevelAvailable.GetHashCode();
        }

        protected override bool EqualsInternal(object obj)
        {
            return base.EqualsInternal(obj)
                && obj is LevelAvailableBadge badge && IsLevelAvailable == badge.IsLevelAvailable;
        }
    }
}
