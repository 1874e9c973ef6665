/*
 * Builds views for a mini-game step asynchronously: a world by number, a batch of multiplier views
 * and the bubble click view, each inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Doors.Common.Models;
using BB.Bingo.RoomModules.Doors.MiniGame.Views;
using Core;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Factories
{
    public interface IDoorsMiniGameViewsFactory
    {
        Task<OperationResult<IDoorsWorldView>> CreateWorldAsync(int worldNumber,
            CancellationToken cancellationToken);

        /// <summary>
        /// Multipliers come back together as one array, built from a count and the current step
        /// model.
        /// </summary>
        Task<OperationResult<IDoorsMultiplierView[]>> CreateMultipliersAsync(int count,
            DoorsMiniGameStepModel model, CancellationToken cancellationToken);

        Task<OperationResult<IDoorsBubbleClickView>> CreateBubbleClickViewAsync(
            CancellationToken cancellationToken);
    }
}
