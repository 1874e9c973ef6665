/*
 * Disposable content view for an obstacle's reward, providing a container for reward items and two
 * Monosyne interval actions, one for flying and one default.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailObstacleRewardView : IContentView, IDisposableOwner, IDisposable
    {
        ContainerNode RewardsHolder { get; }
        AbstractIntervalAction GetFlyAction();
        AbstractIntervalAction GetDefaultAction();
    }
}
