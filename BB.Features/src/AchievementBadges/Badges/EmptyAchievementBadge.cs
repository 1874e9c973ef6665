namespace BB.Features.AchievementBadges.Badges
{
    /// <summary>
    /// Shared inactive badge with ratio 0, returned when no real badge applies.
    /// </summary>
    public class EmptyAchievementBadge : AchievementBadgeBase
    {
        public static readonly EmptyAchievementBadge Default = new EmptyAchievementBadge();

        private EmptyAchievementBadge()
        {
        }

        protected override float ActiveRatio => 0;
        protected override float ActiveWithAmountRatio => 0;
    }
}
