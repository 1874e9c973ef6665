/*
 * Turns the free-form type and place strings of an achievement badge DTO into enums, and builds a
 * completed-badge DTO from it. Matching is exact and case-sensitive, so any other string, null
 * included, maps to Unknown.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.AchievementBadges
{
    public static class AchievementBadgeDtoExtensions
    {
        public static AchievementBadgeType GetBadgeType(this AchievementBadgeDto dto)
        {
            switch (dto.type)
            {
                case "album": return AchievementBadgeType.Album;
                case "chef": return AchievementBadgeType.Chef;
            }

            return AchievementBadgeType.Unknown;
        }
        
        public static AchievementBadgePlace GetBadgePlace(this AchievementBadgeDto dto)
        {
            switch (dto.place)
            {
                case "profile": return AchievementBadgePlace.Profile;
                case "chat": return AchievementBadgePlace.Chat;
                case "leaderboard": return AchievementBadgePlace.Leaderboard;
            }

            return AchievementBadgePlace.Unknown;
        }

        /// <summary>
        /// Copies type, place, achievement_id and options from the source and takes amount from the
        /// caller, so the result keeps the same raw type and place strings.
        /// </summary>
        public static CompletedAchievementBadgeDto ToCompletedDto(this AchievementBadgeDto dto, int amount)
        {
            return new CompletedAchievementBadgeDto
            {
                type = dto.type,
                place = dto.place,
                achievement_id = dto.achievement_id,
                amount = amount,
                options = dto.options
            };
        }
    }
}
