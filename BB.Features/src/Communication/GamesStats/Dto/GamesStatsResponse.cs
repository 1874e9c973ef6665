/*
 * Top-level stats response, whose payload holds the per-city statistics entries.
 */
namespace BB.Features.Communication.GamesStats.Dto
{
	public class GamesStatsResponse
	{
		public GamesStatsPayloadDto payload;
	}
}
