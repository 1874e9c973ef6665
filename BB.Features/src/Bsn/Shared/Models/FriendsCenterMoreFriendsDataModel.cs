/*
 * Row model for the "more friends" block, holding the button layout and copy-animation flag read
 * by the template view. The view calls the Raise methods when its buttons are clicked. Both events
 * start with empty handlers, so raising them without subscribers does nothing.
 */
using System;

using BB.Features.Bsn.Shared.Views;

namespace BB.Features.Bsn.Shared.Models
{
    public class FriendsCenterMoreFriendsDataModel : IFriendsCenterInvitationTableElementModel
    {
        public event Action InviteClicked = () => { };

        public event Action<IFriendsCenterMoreFriendsTemplateView> OtherClicked = _ => { };

        public readonly InviteFriendsButtonsVisibility InviteVisibility;

        public readonly bool HasCopyAnimation;

        public FriendsCenterMoreFriendsDataModel(
            InviteFriendsButtonsVisibility inviteVisibility,
            bool hasCopyAnimation)
        {
            InviteVisibility = inviteVisibility;
            HasCopyAnimation = hasCopyAnimation;
        }

        public void RaiseInviteClicked()
        {
            InviteClicked.Invoke();
        }

        /// <summary>
        /// Passes the clicked view on, so a handler can call back into it, for example
        /// AnimateCopyLink.
        /// </summary>
        public void RaiseOtherClicked(IFriendsCenterMoreFriendsTemplateView template)
        {
            OtherClicked.Invoke(template);
        }
    }
}
