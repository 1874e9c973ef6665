/*
 * Places where a badge can be shown; Unknown is zero, so an unset value equals Unknown.
 */
namespace BB.Features.AchievementBadges
{
    public enum AchievementBadgePlace
    {
        Unknown = 0,
        Profile = 1,
        Chat = 2,
        Leaderboard = 3,
        Achievements = 4,
        Bingo = 5,
        RankTable = 6
    }
}
