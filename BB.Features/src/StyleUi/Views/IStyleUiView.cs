using BB.Assets;

namespace BB.Features.StyleUi.Views
{
    /// <summary>
    /// The view a style UI's resource builds.
    /// </summary>
    public interface IStyleUiView : IContentView
    {
    }
}
