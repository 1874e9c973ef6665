/*
 * Disposable content view for unlocking a tier, shown and hidden asynchronously.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailUnlockTierView : IContentView, IDisposableOwner, IDisposable
    {
        Task ShowAsync();
        Task HideAsync();
    }
}
