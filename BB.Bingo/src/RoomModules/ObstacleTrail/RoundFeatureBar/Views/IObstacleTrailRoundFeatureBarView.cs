/*
 * A disposable feature bar view that takes a mode index, shows counter updates and reports its
 * world target position.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views {
    internal interface IObstacleTrailRoundFeatureBarView : IContentView, IDisposableOwner, IDisposable {
        void SetMode(int modeIndex);

        void ShowUpdateCounter(int value);

        Vector2D GetTargetWorldPosition();
    }
}
