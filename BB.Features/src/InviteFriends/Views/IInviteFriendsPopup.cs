/*
 * Contract for the invite popup, which yields an InviteFriendsPopupResult and implements
 * ICancallable. User actions flow out through events such as TabChanged, SearchTextChanged and
 * InviteClicked, and the caller pushes state back in through the Set, Show and Update methods.
 * ActiveInvitePopupTab is write-only, so the current tab cannot be read back from the popup.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn.Shared.Views;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork.Friends.Models;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.InviteFriends.Views
{
    public interface IInviteFriendsPopup : IContentViewWithResult<InviteFriendsPopupResult>, ICancallable
    {
        event Action<InvitePopupTab> TabChanged;
        event Action<string> SearchTextChanged;
        event Action<bool> SelectAllStateChanged;
        event Action InviteClicked;
        event Action OthersClicked;
        event Action SearchClicked;

        event Action ProfileButtonClicked;
        event Action AddFriendButtonClicked;
        event Action UnfriendButtonClicked;
        event Action AcceptFriendshipButtonClicked;
        event Action SearchInfoButtonClicked;
        event Action Appeared;
        event Action SearchSendInviteButtonClicked;
        InvitePopupTab ActiveInvitePopupTab { set; }

        /// <summary>
        /// The count is a separate argument from the list, so it need not match friends.Count.
        /// </summary>
        void UpdateData(IList<FriendViewModel> friends, int count);

        IFramePulse FramePulse { get; }
        ContainerNode InfoTooltipPlaceholder { get; }

        IBsnCopyInviteLinkAnimationComponent InviteLinkComponent { get; }

        /// <summary>
        /// Returns an IDisposable handle for the loading state; hideFriends also asks for the
        /// friend list to be hidden.
        /// </summary>
        IDisposable ShowLoading(bool hideFriends);

        void SetSelectAll(bool isSelect);

        /// <summary>
        /// Takes both counts, for example selected 3 and total 10.
        /// </summary>
        void SetSelectedFriendsText(int selected, int total);

        /// <summary>
        /// Credits arrive here as a preformatted string, unlike SetCreditsAmountOnInviteTab, which
        /// takes an InviteRewardInfo.
        /// </summary>
        void SetCreditsText(string credits);

        void SetSendButtonState(int selected);

        void EnableSelectWidgets();

        void DisableSelectWidgets();

        void ShowInviteButton();

        void ShowInviteAndOthersButtons();

        void ShowFriendsTable();

        void ShowSearchTable();

        /// <summary>
        /// One of three search outcomes, along with the user finding themselves and another user
        /// found with unfriend and social-icon flags.
        /// </summary>
        void SetUserNotFound();

        void SetUserFoundHimself();

        void SetUserFound(FriendsCenterUserModel model, bool canUnfriend, bool withSocialIcon);

        void DisableSearchTab();

        string GetSearchTabText();

        void SetCreditsAmountOnInviteTab(InviteRewardInfo rewardInfo);
        void HideRallyTab(bool useShortTitle);
        void ShowGuestLayout();
        void ShowWebLayout();
        void SetNoneFriendLayout();
        void SetPendingInvitationLayout();
        void SetInvitationSentLayout();
        void SetFriendLayout(bool canUnfriend);
        void SetIdSearch(string id);
    }
}
