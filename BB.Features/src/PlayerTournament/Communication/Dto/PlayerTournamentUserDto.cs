/*
 * Player's score in a run; rank is nullable.
 */
namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class PlayerTournamentUserDto
    {
        public int? rank;
        public int score;
    }
}
