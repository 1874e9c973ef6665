/*
 * Declares a disposable milestone view with an immediate collected-state setter and an awaitable
 * collect-state transition.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailMilestoneView : IContentView, IDisposableOwner, IDisposable
    {
        void SetCollectedState();
        
        System.Threading.Tasks.Task SetCollectStateAsync();
        
    }
}
