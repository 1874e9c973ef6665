/*
 * Amount and priority for one achievement, plus four flags named profile, profile_button, chat and
 * leaderboard.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AchievementBadgeVisibilityDto
    {
        public int achievement_id;
        public int amount;
        public int priority;
        public bool profile;
        public bool profile_button;
        public bool chat;
        public bool leaderboard;
    }
}
