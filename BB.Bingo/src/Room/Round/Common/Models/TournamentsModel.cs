/*
 * Pairs tournament scores with their tournament metadata records.
 */
namespace BB.Bingo.Room.Round.Common.Models
{
    using Features.DailyTournaments.Api;

    public class TournamentsModel
    {
        public int[] Scores;
        public TournamentDto[] Metadata;
    }
}
