/*
 * Fetches game stats; both the game type and the city ids default to null.
 */
using System.Threading.Tasks;
using BB.Features.Communication.GamesStats.Dto;

namespace BB.Features.Communication.GamesStats.Api
{
    public interface IGamesStatsApi
    {
        Task<GamesStatsResponse> GetStatsAsync(string gameType = null, int[] cityIds = null);
    }
}
