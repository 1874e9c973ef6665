/*
 * Declares a progress bar view with a rewards component, settable visibility, and SetProgress,
 * which takes a float value against an int maximum.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailMiniGameProgressBarView : IContentView, IDisposableOwner, IDisposable
    {
        IRewardsComponent RewardsComponent { get; }
        bool IsVisible { get; set; }
        void SetProgress(float value, int maxValue);
    }
}
