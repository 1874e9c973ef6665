using BB.Assets;

namespace BB.Features.User.Avatar.Views
{
    /// <summary>
    /// The frame drawn around an avatar that has no frame of its own.
    /// </summary>
    public interface IDefaultFrameView : IContentView
    {
    }
}
