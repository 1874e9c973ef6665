/*
 * Builds a badge object from a completed badge DTO and returns it as the common base type.
 */
using BB.Features.AchievementBadges.Badges;

namespace BB.Features.AchievementBadges
{
    public interface IAchievementBadgeFactory
    {
        AchievementBadgeBase Create(CompletedAchievementBadgeDto badge);
    }
}
