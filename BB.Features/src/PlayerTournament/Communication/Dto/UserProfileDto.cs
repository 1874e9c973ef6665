/*
 * Identity and avatar fields for a leaderboard player.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class UserProfileDto
    {
        public string fbId;
        public string avatarId;
        public string avatarType;
        public string firstName;
        public string lastName;
    }
}
