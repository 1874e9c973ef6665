/*
 * Disposable content view for a tool whose type is set as an int and which provides four Monosyne
 * interval actions: linear fly, default, landing and landing behind the screen.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailToolView : IContentView, IDisposableOwner, IDisposable
    {
        void SetToolType(int toolType);
        AbstractIntervalAction GetLinearFlyAction();
        AbstractIntervalAction GetDefaultAction();
        AbstractIntervalAction GetLandingAction();
        AbstractIntervalAction GetLandingBehindScreenAction();
    }
}
