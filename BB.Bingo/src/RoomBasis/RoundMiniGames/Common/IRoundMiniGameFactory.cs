/*
 * Asynchronously creates one bingo mini game for a controller and returns it inside an
 * OperationResult; the call also takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    public interface IRoundMiniGameFactory
    {
        /// <summary>
        /// Creates the asynchronous.
        /// </summary>
        /// <param name="controller">The controller.</param>
        Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token);
    }
}
