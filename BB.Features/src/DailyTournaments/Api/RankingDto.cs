/*
 * Ranking payload of a tournament: the user's own current and previous entries plus the global
 * ranking block.
 */
namespace BB.Features.DailyTournaments.Api
{
	public class RankingDto
	{
		public RankingUserDto user;
		public RankingGlobalDto global;
    }
}
