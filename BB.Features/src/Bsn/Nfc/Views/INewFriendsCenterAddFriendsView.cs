using System;
using BB.Assets;
using BB.Features.Bsn.Shared.Views;
using BB.Features.InviteFriends;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork.Friends.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Popup for finding and adding friends; it closes with an invite-friends result that the
    /// caller awaits.
    /// </summary>
    public interface INewFriendsCenterAddFriendsView : IContentViewWithResult<InviteFriendsPopupResult>
    {
        event Action InviteClicked;
        event Action OthersClicked;
        event Action SearchClicked;
        event Action ProfileButtonClicked; 
        event Action AddFriendButtonClicked;
        event Action AcceptFriendshipButtonClicked;
        ControlNode CopyIdPlaceholder { get; }
        INewFriendsCenterPopupNavigationComponent NavigationComponent { get; }
        IBsnCopyInviteLinkAnimationComponent CopyInviteLinkComponent { get; }

        void ShowInviteButton();
        void ShowInviteAndOthersButtons();
        void SetUserNotFound();
        void SetUserFoundHimself();
        /// <summary>
        /// The social icon is shown only when withSocialIcon is true; the model supplies the user
        /// data.
        /// </summary>
        void SetUserFound(FriendsCenterUserModel model, bool withSocialIcon);
        string GetSearchTabText();
        void SetCreditsAmountOnInviteTab(InviteRewardInfo rewardInfo);
        void ShowGuestLayout();
        void ShowWebLayout();
        /// <summary>
        /// The four Set...Layout methods pick the button set that matches the relationship with the
        /// found user.
        /// </summary>
        void SetNoneFriendLayout();
        void SetPendingInvitationLayout();
        void SetInvitationSentLayout();
        void SetFriendLayout();
        /// <summary>
        /// Fills the search field with the given id, so a search can start from a known user.
        /// </summary>
        void SetIdSearch(string id);
    }
}
