using BB.Assets;

namespace BB.Features.User.Avatar.Views
{
    /// <summary>
    /// The picture shown for a player without an avatar of their own.
    /// </summary>
    public interface IGuestAvatarView : IContentView
    {
    }
}
