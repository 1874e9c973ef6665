/*
 * A disposable tool marker that callers place on X and give an integer tool type and its own
 * progress. It switches between active, completed and shining idle visuals.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views {
    internal interface IObstacleTrailPreRoundProgressMinimizedToolView : IContentView, IDisposableOwner, IDisposable {
        void SetPosition(float positionX);
        void SetToolType(int type);

        void SetToolProgress(float progress);

        void ShowActiveState();

        void ShowCompletedState();

        void SetShiningIdleAnimation();
    }
}
