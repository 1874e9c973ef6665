/*
 * Converts the server's badge visibility DTOs into models keyed by achievement id.
 */
using System.Collections.Generic;
using BB.Features.Models.Badge;

namespace BB.Features.AchievementBadges
{
    public static class AchievementBadgeVisibilityModelConverter
    {
        public static Dictionary<int, AchievementBadgeVisibilityModel> ToModelsDictionary(Communication.Authentication.Dto.AchievementBadgeVisibilityDto[] badges)
        {
            // The capacity is preset to the array length. A null array throws here.
            var models = new Dictionary<int, AchievementBadgeVisibilityModel>(badges.Length);
            foreach (var badge in badges)
            {
                // The indexer is used rather than Add, so a duplicate achievement id overwrites
                // the earlier entry instead of throwing; the last one wins.
                models[badge.achievement_id] = ToModel(badge);
            }

            return models;
        }

        private static AchievementBadgeVisibilityModel ToModel(Communication.Authentication.Dto.AchievementBadgeVisibilityDto dto)
        {
            return new AchievementBadgeVisibilityModel(dto.achievement_id, dto.amount, dto.priority, dto.profile, dto.profile_button, dto.chat, dto.leaderboard);
        }
    }
}
