/*
 * Badge DTO extended with an amount field for completed badges.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.AchievementBadges
{
    public class CompletedAchievementBadgeDto : AchievementBadgeDto
    {
        public int amount;
    }
}
