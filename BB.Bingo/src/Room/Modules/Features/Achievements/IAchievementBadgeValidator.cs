/*
 * Answers whether one completed achievement badge of a user passes validation.
 */
using BB.Features.AchievementBadges;

namespace BB.Bingo.Room.Modules.Features.Achievements
{
    internal interface IAchievementBadgeValidator
    {
        bool Validate(CompletedAchievementBadgeDto userBadge);
    }
}
