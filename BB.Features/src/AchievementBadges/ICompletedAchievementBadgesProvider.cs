/*
 * Returns the completed badges for any number of places, packed into a single string.
 */
namespace BB.Features.AchievementBadges
{
    public interface ICompletedAchievementBadgesProvider
    {
        string GetBadges(params AchievementBadgePlace[] places);
    }
}
