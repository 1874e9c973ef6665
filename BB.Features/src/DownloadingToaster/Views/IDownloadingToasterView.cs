/*
 * Downloading toaster view that takes its message through SetText and is shown or hidden only by
 * explicit calls.
 */
namespace BB.Features.DownloadingToaster.Views
{
    using System;
    using BB.Assets;
    using ContentSystem.Scenes;

    public interface IDownloadingToasterView : IContentView, IDisposableOwner, IDisposable
    {
        void SetText(string text);
        void Show();
        void Hide();
    }
}
