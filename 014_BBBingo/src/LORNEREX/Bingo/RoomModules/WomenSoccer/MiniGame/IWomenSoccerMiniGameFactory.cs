using LORNEREX.Bingo.Common.MiniGame.Common;
using LORNEREX.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace LORNEREX.Bingo.RoomModules.WomenSoccer.MiniGame
{
    /// <summary>
    /// Builds the soccer mini game for a controller.
    /// </summary>
    internal interface IWomenSoccerMiniGameFactory
    {
        /// <summary>
        /// triggeredOnRoomStart marks a game resumed when the room opens rather than started during
        /// play.
        /// </summary>
        Task<OperationResult<IBingoMiniGame>> CreateMiniGameAsync(bool triggeredOnRoomStart, ControllerBase controller, CancellationToken token);
    }
}
