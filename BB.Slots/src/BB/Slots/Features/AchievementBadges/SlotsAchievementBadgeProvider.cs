/*
 * Supplies slots achievement badges by returning the shared empty badge for any user and place.
 */
using BB.Features.AchievementBadges;
using BB.Features.AchievementBadges.Badges;

namespace BB.Slots.Features.AchievementBadges
{
    internal class SlotsAchievementBadgeProvider : AchievementBadgeProviderBase
    {
        protected override AchievementBadgeBase GetBadgeInternal(int userId, AchievementBadgePlace place) {
            return EmptyAchievementBadge.Default;
        }
    }
}
