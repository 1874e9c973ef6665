/*
 * Builds the mini-game as a generic IBingoMiniGame wrapped in an OperationResult. It is given the
 * owning controller and whether the mini-game was triggered at room start.
 */
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame
{
    internal interface IWomenSoccerMiniGameFactory
    {
        Task<OperationResult<IBingoMiniGame>> CreateMiniGameAsync(bool triggeredOnRoomStart, ControllerBase controller, CancellationToken token);
    }
}
