/*
 * Looks up the badge for a user id at a given display place.
 */
using BB.Features.AchievementBadges.Badges;

namespace BB.Features.AchievementBadges
{
    public interface IAchievementBadgeProvider
    {
        AchievementBadgeBase GetBadge(string userId, AchievementBadgePlace place);
    }
}
