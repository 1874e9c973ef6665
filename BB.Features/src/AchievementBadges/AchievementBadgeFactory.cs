/*
 * Builds the concrete badge object for a completed badge by switching on its parsed type. It
 * passes the album or restaurant id from the options together with the amount.
 */
using BB.Features.AchievementBadges.Badges;
using XLog;

namespace BB.Features.AchievementBadges
{
    public class AchievementBadgeFactory : IAchievementBadgeFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AchievementBadgeFactory));

        public AchievementBadgeBase Create(CompletedAchievementBadgeDto badge)
        {
            switch (badge.GetBadgeType())
            {
                case AchievementBadgeType.Album:
                    return new AlbumAchievementBadge(badge.options.album_id, badge.amount);
                    
                case AchievementBadgeType.Chef:
                    return new ChefAchievementBadge(badge.options.restaurant_id, badge.amount, badge.options.subtype);
            }
            
            // Reached for Unknown or any other unmatched type; the shared
            // EmptyAchievementBadge.Default is returned in place of a concrete badge.
            Log.Error($"Achievement badge with type {badge.type} is not supported!");
            return EmptyAchievementBadge.Default;
        }
    }
}
