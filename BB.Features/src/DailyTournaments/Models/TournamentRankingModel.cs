/*
 * Holds the user's current and previous entries and the global ranking, all filled by
 * TournamentModelFactory.
 */
namespace BB.Features.DailyTournaments.Models
{
    public class TournamentRankingModel
    {
        public TournamentUserModel CurrentTournament;
        public TournamentUserModel PreviousTournament;
		public TournamentRankingGlobalModel Global;
	}
}
