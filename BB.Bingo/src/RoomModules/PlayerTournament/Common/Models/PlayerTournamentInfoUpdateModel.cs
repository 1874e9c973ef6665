/*
 * Holds a read-only snapshot of a player's tournament score, optional rank and participation flag,
 * set once in the constructor.
 */
namespace BB.Bingo.RoomModules.PlayerTournament.Common.Models
{
    internal class PlayerTournamentInfoUpdateModel
    {
        public readonly int Score;
        public readonly int? Rank;
        public readonly bool IsParticipant;

        public PlayerTournamentInfoUpdateModel(int score, int? rank, bool isParticipant)
        {
            Score = score;
            Rank = rank;
            IsParticipant = isParticipant;
        }
    }
}
