/*
 * A disposable minimized progress widget. It raises ButtonClicked and exposes a rewards component.
 * Callers give it a level number and an overall progress value, and place tool and character views
 * by float progress positions.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using System;
namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views {
    internal interface IObstacleTrailPreRoundMinimizedProgressWidgetView : IContentView, IDisposableOwner, IDisposable {
        event Action ButtonClicked;

        IRewardsComponent RewardsComponent {
            get;
        }

        void SetToolForObstacle(float progress, IObstacleTrailPreRoundProgressMinimizedToolView toolView);

        void SetCharacterView(float progress, IObstacleTrailPreRoundProgressMinimizedCharacterView characterView);

        void SetLevel(int number);

        void SetProgress(float progress);
    }
}
