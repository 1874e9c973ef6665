/*
 * Chef badge subtypes; MenuCompleted is zero, so it is the default value.
 */
namespace BB.Features.AchievementBadges.Badges
{
    public enum ChefAchievementBadgeSubtype
    {
        MenuCompleted = 0,
        SecretCategoryCompleted = 1,
        CookOffCompleted = 2,
    }
}
