/*
 * Merge-confirmation popup that returns a MergePopupResult and can be cancelled. One message
 * setter exists per login provider, and each takes the guest user id.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using ContentSystem.Scenes;

namespace BB.App.Login.Views.Merge
{
    public interface IMergePopup : IContentViewWithResult<MergePopupResult>, ICancallable
    {
        void SetFacebookMessage(string guestUserId);
        /// <summary>
        /// Only the OneConnect message also takes a CredentialsType.
        /// </summary>
        void SetOneConnectMessage(string guestUserId, CredentialsType credentialsType);
        void SetAppleMessage(string guestUserId);
    }
}
