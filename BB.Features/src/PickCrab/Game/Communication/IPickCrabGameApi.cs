/*
 * Raw server calls that return response DTOs: start a game for a castle number, and pick a crab by
 * number.
 */
using BB.Features.PickCrab.Game.Communication.Contract;
using System.Threading.Tasks;

namespace BB.Features.PickCrab.Game.Communication
{
    internal interface IPickCrabGameApi
    {
        Task<PickCrabStartGameResponse> StartGameAsync(int pickCrabId, int castleNumber);

        Task<PickCrabPickResultResponse> PickCrabAsync(int pickCrabId, int crabNumber);
    }
}
