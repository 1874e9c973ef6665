/*
 * Completion popup with a Unit result: it plays an async complete animation for an item model and
 * an async closing animation, raises a continue click, exposes a share flag and a frame pulse, and
 * lets callers hide the share button or set the continue text.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.CompletedItems.Models;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Albums.Common.CompletedItems.Views
{
    public interface IAlbumItemCompletePopup : IContentViewWithResult<Monosyne.Unit>
    {
        event Action ContinueButtonClicked;

        bool NeedToShare { get; }

        IFramePulse FramePulse { get; }
        
        Task ShowCompleteAnimationAsync(CompletedItemModelBase completedItemModel);

        void HideShareButton();

        Task PlayClosingAnimationAsync();

        void SetContinueButtonText(string text);
    }
}
