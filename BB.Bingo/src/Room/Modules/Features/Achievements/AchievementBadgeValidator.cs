/*
 * Accepts a completed achievement badge only when its type carries a positive id: Album needs
 * album_id above zero and Restaurant needs restaurant_id above zero. Every other badge type is
 * rejected.
 */
using BB.Features.AchievementBadges;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.Room.Modules.Features.Achievements
{
    internal class AchievementBadgeValidator : IAchievementBadgeValidator
    {
        public bool Validate(CompletedAchievementBadgeDto userBadge)
        {
            switch (userBadge.GetBadgeType())
            {
                case AchievementBadgeType.Album:
                    return userBadge.options.album_id > 0;
                case AchievementBadgeType.Restaurant:
                    return userBadge.options.restaurant_id > 0;
            }

            return false;
        }
    }
}
