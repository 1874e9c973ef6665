/*
 * Declares an awaitable, cancellable strategy that moves a meeple view across a board view to a
 * destination tile index.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Views;

namespace BB.Features.Dice.Common.Movement
{
    internal interface IMeepleMovementStrategy
    {
        Task MoveAsync(IBoardView boardView, IMeepleView meepleView, int destinationTileIndex, CancellationToken token);
    }
}
