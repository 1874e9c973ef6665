/*
 * Declares a loading overlay view that switches between invisible, spinner (with or without text)
 * and loading modes.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Overlays.Views
{
    public interface ILoadingView : IContentView, IDisposableOwner
    {
        void AsInvisible();
        void AsSpinner();
        void AsSpinner(string text);
        void AsLoading();
    }
}
