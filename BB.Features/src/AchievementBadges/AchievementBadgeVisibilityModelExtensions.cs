/*
 * Tells whether a visibility model allows a badge in a given place by reading the flag for that
 * place.
 */
using BB.Features.Models.Badge;

namespace BB.Features.AchievementBadges
{
    public static class AchievementBadgeVisibilityModelExtensions
    {
        public static bool IsVisible(this AchievementBadgeVisibilityModel badge, AchievementBadgePlace place)
        {
            switch (place)
            {
                case AchievementBadgePlace.Profile:
                    return badge.Profile;
                case AchievementBadgePlace.Chat:
                    return badge.Chat;
                case AchievementBadgePlace.Leaderboard:
                    return badge.Leaderboard;
                default:
                    // Places other than profile, chat and leaderboard have no flag, so they throw
                    // instead of returning false.
                    throw new System.ArgumentOutOfRangeException(nameof(place), place, null);
            }
        }
    }
}
