using BB.Assets;

namespace BB.Features.Passport.Popups.AvatarFrames.Views
{
    /// <summary>
    /// The frame shown for the avatar taken from the player's social network.
    /// </summary>
    public interface ISocialNetworkAvatarFrameView : IContentView
    {
    }
}
