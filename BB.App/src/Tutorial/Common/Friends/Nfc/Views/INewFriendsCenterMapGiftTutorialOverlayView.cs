using BB.Assets;

namespace BB.App.Tutorial.Common.Friends.Nfc.Views
{
    /// <summary>
    /// Overlay the new friends center tutorial draws its steps on.
    /// </summary>
    public interface INewFriendsCenterMapGiftTutorialOverlayView : IContentView
    {
    }
}
