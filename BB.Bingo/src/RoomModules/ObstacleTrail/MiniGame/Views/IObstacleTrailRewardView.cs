/*
 * Disposable content view whose only member exposes a rewards component.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailRewardView : IContentView, IDisposableOwner, IDisposable
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
