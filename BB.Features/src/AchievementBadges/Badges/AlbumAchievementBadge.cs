/*
 * An active album badge keyed by album id. Its ratio is 1 alone and 2 when the amount is shown,
 * which means an amount above 1.
 */
namespace BB.Features.AchievementBadges.Badges
{
    public class AlbumAchievementBadge : AchievementBadgeBase
    {
        public AlbumAchievementBadge(int albumId, int amount) : base(
            AchievementBadgeType.Album, albumId, amount)
        {
        }

        protected override float ActiveRatio => 1f;

        protected override float ActiveWithAmountRatio => 2f;
    }
}
