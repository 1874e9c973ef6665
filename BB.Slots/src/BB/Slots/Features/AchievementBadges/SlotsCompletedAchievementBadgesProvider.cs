/*
 * Reports completed slots achievement badges as an empty string for any set of places, including
 * none.
 */
using BB.Features.AchievementBadges;

namespace BB.Slots.Features.AchievementBadges
{
    internal class SlotsCompletedAchievementBadgesProvider : ICompletedAchievementBadgesProvider
    {
        public string GetBadges(params AchievementBadgePlace[] places) {
            return string.Empty;
        }
    }
}
