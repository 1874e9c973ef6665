/*
 * Carries the game type and city id filters sent with the stats request.
 */
namespace BB.Features.Communication.GamesStats.Dto
{
	public class GamesStatsRequest
	{
		public string gameType;
		public int[] cityIds;
	}
}
