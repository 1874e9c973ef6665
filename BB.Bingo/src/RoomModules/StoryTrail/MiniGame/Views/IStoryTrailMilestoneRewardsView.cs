/*
 * Declares a disposable content view whose only own member exposes the rewards component it
 * contains.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailMilestoneRewardsView : IContentView, IDisposableOwner, IDisposable
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
