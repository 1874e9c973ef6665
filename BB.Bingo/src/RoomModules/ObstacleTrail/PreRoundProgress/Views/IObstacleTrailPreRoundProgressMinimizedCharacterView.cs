/*
 * A disposable character marker that can be placed at an X position or shown as not started.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views {
    internal interface IObstacleTrailPreRoundProgressMinimizedCharacterView : IContentView, IDisposableOwner, IDisposable {
        void SetPosition(float positionX);
        void SetLevelNotStarted();
    }
}
