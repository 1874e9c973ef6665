using BB.Assets;

namespace BB.Features.User.Avatar.Views
{
    /// <summary>
    /// The passport's frame drawn around an avatar that has no frame of its own.
    /// </summary>
    public interface IDefaultFramePassportView : IContentView
    {
    }
}
