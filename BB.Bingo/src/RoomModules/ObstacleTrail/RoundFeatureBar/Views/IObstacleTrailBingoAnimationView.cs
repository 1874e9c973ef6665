/*
 * A disposable bingo animation view that plays through a cancellable task, raises BingoShown and
 * reports its world start position.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views {
    internal interface IObstacleTrailBingoAnimationView : IContentView, IDisposableOwner, IDisposable {

        event Action BingoShown;

        Task PlayAsync(CancellationToken token);

        Vector2D GetStartWorldPosition();
    }
}
