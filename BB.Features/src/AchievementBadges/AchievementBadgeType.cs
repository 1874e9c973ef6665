/*
 * Badge categories with explicit values; zero is Unknown, which is the default for an unset field.
 */
namespace BB.Features.AchievementBadges
{
    public enum AchievementBadgeType
    {
        Unknown = 0,
        Album = 1,
        Chef = 2,
        Restaurant = 3
    }
}
