/*
 * Badge visibility settings for one achievement: a priority plus flags for profile, profile
 * button, chat and leaderboard, all readonly, while Amount stays a mutable field.
 */
namespace BB.Features.Models.Badge
{
    public class AchievementBadgeVisibilityModel
    {
        public readonly int AchievementId;
        public readonly int Priority;
        public readonly bool Profile;
        public readonly bool ProfileButton;
        public readonly bool Chat;
        public readonly bool Leaderboard;

        public int Amount;

        /// <summary>
        /// Parameter order differs from field order: amount comes second, before priority.
        /// </summary>
        public AchievementBadgeVisibilityModel(
            int achievementId,
            int amount,
            int priority,
            bool profile,
            bool profileButton,
            bool chat,
            bool leaderboard)
        {
            this.AchievementId = achievementId;
            this.Amount = amount;
            this.Priority = priority;
            this.Profile = profile;
            this.ProfileButton = profileButton;
            this.Chat = chat;
            this.Leaderboard = leaderboard;
        }
    }
}
