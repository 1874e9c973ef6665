/*
 * The user's entries for the current and previous tournament; a null one becomes an empty user
 * model.
 */
namespace BB.Features.DailyTournaments.Api
{
	public class RankingUserDto
	{
		public TournamentUserDto current;
		public TournamentUserDto previous;
    }
}
