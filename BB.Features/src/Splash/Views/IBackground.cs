/*
 * A content view that owns disposables and gives the offset of the progress bar as a Vector2D.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Splash.Views
{
    public interface IBackground : IContentView, IDisposableOwner
    {
        Vector2D ProgressBarOffset { get; }
    }
}
