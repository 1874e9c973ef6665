/*
 * Disposable content view for the trail character, with awaitable steps for moving, processing,
 * stopping, completing an obstacle and ending the process, synchronous Move, Hide and Change, and
 * a StartFinalAnimation event.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailCharacterView : IContentView, IDisposableOwner, IDisposable
    {
        event Action StartFinalAnimation;
        Task CompleteObstacleAsync();
        Task ProcessObstacleAsync();
        Task StopProcessObstacleAsync();
        Task MoveAsync();
        void Hide();
        Task EndProcessAsync();
        void Move();
        void Change();
    }
}
