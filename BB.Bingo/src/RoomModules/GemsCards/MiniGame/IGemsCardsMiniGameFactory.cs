/*
 * Creates the Gems cards mini-game as an IBingoMiniGame from a parent controller and view context;
 * creation is async, cancellable and returns an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using BB.Bingo.Common.MiniGame.Common;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    public interface IGemsCardsMiniGameFactory
    {
        Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase baseController, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
