using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Receives clicks from a friend row, together with the row's model and view.
    /// </summary>
    public interface INewFriendsCenterFriendTemplateViewObserver
    {
        /// <summary>
        /// The view is passed along so the handler can anchor a tooltip to that row.
        /// </summary>
        void OnJoinClicked(FriendsCenterUserModel model, INewFriendsCenterFriendTemplateView view);
        void OnAvatarClicked(FriendsCenterUserModel model, INewFriendsCenterFriendTemplateView view);
    }
}
