/*
 * Result of the rankings call: one page of ranked user entries.
 */
namespace BB.Features.DailyTournaments.Api
{
    public class RankingsResponse
	{
        public TournamentUserDto[] data;
    }
}
