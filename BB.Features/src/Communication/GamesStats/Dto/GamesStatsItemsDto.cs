/*
 * Holds one statistics entry: a city id and the players count for that city.
 */
namespace BB.Features.Communication.GamesStats.Dto
{
	public class GamesStatsItemsDto
	{
		public int cityId;
		public int playersCount;
	}
}
