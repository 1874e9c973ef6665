/*
 * A badge that carries a progress value and a badge state. Both are folded into the base hash and
 * are checked on top of the base equality test.
 */
namespace BB.Features.FeaturedDocks.Models {
    public class ProgressBarBadge : Badge
    {
        public readonly int ProgressBarValue;
        public readonly CardInfo.BadgeState BadgeState;

        public ProgressBarBadge(CardInfo.BadgeType type, int progressBarValue, CardInfo.BadgeState badgeState) : base(type)
        {
            ProgressBarValue = progressBarValue;
            BadgeState = badgeState;
        }

        public override int GetHashCode()
        {
            // With base hash 1, value 50 and state 2: 1*397 is 397, 397 XOR 50 is 447, 447*397 is
            // 177459, and XOR 2 gives 177457.
            return (base.GetHashCode() * 397 ^ ProgressBarValue) * 397 ^ (int)BadgeState;
        }

        protected override bool EqualsInternal(object obj)
        {
            return base.EqualsInternal(obj)
                && obj is ProgressBarBadge badge && ProgressBarValue == badge.ProgressBarValue && BadgeState == badge.BadgeState;
        }
    }
}
