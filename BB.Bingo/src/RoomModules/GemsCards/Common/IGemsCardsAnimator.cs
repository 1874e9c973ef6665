/*
 * Disposable animator that moves an item between two points inside a render container node; the
 * move is awaitable and cancellable.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    interface IGemsCardsAnimator: IDisposable
    {
        Task PlayMoveItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode renderView, CancellationToken token);
    }
}
