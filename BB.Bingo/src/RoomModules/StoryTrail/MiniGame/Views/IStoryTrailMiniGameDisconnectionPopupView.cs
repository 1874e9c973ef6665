/*
 * Declares a cancellable popup view that yields a Unit result and lets callers update the progress
 * item count after creation.
 */
using System;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailMiniGameDisconnectionPopupView : IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        void SetProgressItemsCount(int count);
    }
}
