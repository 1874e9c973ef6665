/*
 * Wraps the array of per-city statistics entries inside the stats response.
 */
namespace BB.Features.Communication.GamesStats.Dto
{
	public class GamesStatsPayloadDto
	{
		public GamesStatsItemsDto[] gameStatsItems;
	}
}
