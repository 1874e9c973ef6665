/*
 * Contract for an awaitable, cancellable flight of an item between two points on a given node,
 * with mode, duration, high-mode flag and optional completion callback.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal interface IHiddenItemsAnimator
    {
        Task ShowItemFlyFromCellAnimationAsync(Vector2D from, Vector2D to, int currentMode, int flyDurationMs, bool isHighMod, ContainerNode animationNode, CancellationToken token, System.Action flyCompletedAction = null);
    }
}
