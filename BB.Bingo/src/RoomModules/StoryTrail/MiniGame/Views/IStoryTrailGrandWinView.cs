/*
 * Declares a disposable grand-win view with a rewards component, a Show method and a ReadyToHide
 * event that carries no arguments.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailGrandWinView : IContentView, IDisposableOwner, IDisposable
    {
        event Action ReadyToHide;
        
        IRewardsComponent RewardsComponent { get; }

        void Show();
    }
}
