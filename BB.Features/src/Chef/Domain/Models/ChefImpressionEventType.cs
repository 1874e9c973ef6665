/*
 * Impression event kinds, numbered explicitly from 0 to 2.
 */
namespace BB.Features.Chef.Domain.Models
{
    public enum ChefImpressionEventType
    {
        RestaurantNewIndicationsViewed = 0,
        GiftingLimitationsTooltipViewed = 1,
        ChefClassLevelUpAnimationShown = 2
    }
}
