/*
 * Maps a chef badge subtype to the badge type used for path lookups. Only secret-category
 * completion gets its own type; cook-off, menu and any unlisted value map to default.
 */
namespace BB.Features.AchievementBadges.Badges 
{
    internal static class ChefAchievementBadgeSubtypeExtensions
    {
        public static ChefAchievementBadgeType ToBadgeType(this ChefAchievementBadgeSubtype subtype)
        {
            switch (subtype)
            {
                case ChefAchievementBadgeSubtype.SecretCategoryCompleted:
                    return ChefAchievementBadgeType.SecretCategory;
                case ChefAchievementBadgeSubtype.CookOffCompleted:
                case ChefAchievementBadgeSubtype.MenuCompleted:
                default:
                    return ChefAchievementBadgeType.Default;
            }
        }
    }
}
