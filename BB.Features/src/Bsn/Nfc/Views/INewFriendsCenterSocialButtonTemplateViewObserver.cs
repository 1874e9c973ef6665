using BB.Features.Bsn.Nfc.Models;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Receives connect and sync clicks from a social network button row.
    /// </summary>
    public interface INewFriendsCenterSocialButtonTemplateViewObserver
    {
        /// <summary>
        /// Connect and sync are separate actions; both pass the clicked row and its model.
        /// </summary>
        void OnConnectClicked(SocialButtonModel model, INewFriendsCenterSocialButtonTemplateView view);
        void OnSyncClicked(SocialButtonModel model, INewFriendsCenterSocialButtonTemplateView view);
    }
}
