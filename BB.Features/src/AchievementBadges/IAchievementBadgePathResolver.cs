/*
 * Resolves badge content paths: chat and leaderboard paths from a badge object, and the profile
 * path from a badge type plus a meta id.
 */
using BB.Features.AchievementBadges.Badges;

namespace BB.Features.AchievementBadges
{
    public interface IAchievementBadgePathResolver
    {
        string GetChatPath(AchievementBadgeBase badge);

        string GetLeaderboardPath(AchievementBadgeBase badge);

        string GetProfilePath(AchievementBadgeType type, int metaId);
    }
}
