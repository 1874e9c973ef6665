/*
 * Raw lobby server calls keyed by pick-crab id: open the lobby or close the game, each returning a
 * response DTO.
 */
using BB.Features.PickCrab.Lobby.Communication.Contract;
using System.Threading.Tasks;

namespace BB.Features.PickCrab.Lobby.Communication
{
    internal interface IPickCrabLobbyApi
    {
        Task<PickCrabOpenLobbyResponse> OpenAsync(int pickCrabId);

        Task<PickCrabCloseGameResponse> CloseAsync(int pickCrabId);
    }
}
