/*
 * Raw PvP server calls keyed by an id: buying tickets, lobby data, arena purchase, duel results
 * for a game id, tutorial completion, impressions and closing. All but SendImpressionAsync return
 * a response DTO, and none of them take a cancellation token.
 */
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.Core.Communication.Dtos.Impressions;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Core.Communication.Api
{
    internal interface IPvpApi
    {
        Task<PvpBuyTicketsResponse> BuyTicketsAsync(int id);
        Task<PvpGetLobbyResponse> GetLobbyDataAsync(int id);
        Task<PvpArenaPurchaseResponse> PurchaseArenaAsync(int id, int arenaId);
        Task<PvpDuelResultsResponse> ProcessDuelResultsAsync(int id, string gameId);
        Task<PvpDuelResultsResponse> CompleteTutorialAsync(int id);

        Task SendImpressionAsync(int id, PvpImpressions impression);
        Task<PvpCloseResponse> CloseAsync(int id);
    }
}
