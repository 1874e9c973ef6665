/*
 * Template for badge providers. GetBadge parses the user id as an int and returns the shared empty
 * badge when parsing fails; otherwise it hands the numeric id to the subclass.
 */
namespace BB.Features.AchievementBadges
{
    public abstract class AchievementBadgeProviderBase : IAchievementBadgeProvider
    {
        public Badges.AchievementBadgeBase GetBadge(string userId, AchievementBadgePlace place)
        {
            // Null, empty and non-numeric ids all fail TryParse, so none of them reach
            // GetBadgeInternal.
            if (!int.TryParse(userId, out int id))
            {
                return Badges.EmptyAchievementBadge.Default;
            }

            return GetBadgeInternal(id, place);
        }
        
        protected abstract Badges.AchievementBadgeBase GetBadgeInternal(int userId, AchievementBadgePlace place);
    }
}
