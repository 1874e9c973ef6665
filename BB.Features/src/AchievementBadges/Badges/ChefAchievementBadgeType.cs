/*
 * Chef badge display types; Default is zero and SecretCategory is one.
 */
namespace BB.Features.AchievementBadges.Badges
{
    public enum ChefAchievementBadgeType
    {
        Default = 0,
        SecretCategory = 1,
    }
}
