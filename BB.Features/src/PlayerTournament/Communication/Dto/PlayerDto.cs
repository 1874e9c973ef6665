/*
 * One leaderboard entry: id, rank, score and profile.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class PlayerDto
    {
        public int id;
        public int rank;
        public int score;
        public UserProfileDto profile;
    }
}
