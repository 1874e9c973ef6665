/*
 * Fetches game statistics through the Zuul request conveyor. It sends optional game type and city
 * filters in the URL query and returns the parsed response.
 */
using BB.Features.Communication.GamesStats.Dto;
using Core.Http;
using System.Threading.Tasks;
using BB.Features.Zuul;

namespace BB.Features.Communication.GamesStats.Api
{
	public class GamesStatsApi : IGamesStatsApi
	{
		private static readonly ZuulRpcAddress GetStatsRpc = new ZuulRpcAddress(
			"public/api/v1/games/stats",
			RequestPlacement.UrlQuery);

		private readonly IZuulRequestConveyor _zuulRequestConveyor;

		public GamesStatsApi(IZuulRequestConveyor requestConveyor)
		{
			_zuulRequestConveyor = requestConveyor;
		}

		public Task<GamesStatsResponse> GetStatsAsync(string gameType = null, int[] cityIds = null)
		{
			// A null argument becomes an empty string or an empty array, so this request object
			// never carries null filters.
			return _zuulRequestConveyor.MakeRequestAsync<GamesStatsResponse>(
				GetStatsRpc,
				() => new GamesStatsRequest
				{
					gameType = gameType ?? string.Empty,
					cityIds = cityIds ?? new int[0]
				});
		}
	}
}
