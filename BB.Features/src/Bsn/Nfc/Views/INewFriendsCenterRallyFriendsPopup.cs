using System;
using BB.Assets;
using BB.Features.Views.Components;
using BB.Features.GiftCenter.Models;
using BB.Features.InviteFriends;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Views
{
    using Monosyne.Scene.V3.Widgets;
    using ContentSystem.Scenes;
    using Core;

    /// <summary>
    /// Popup for inviting several friends at once, with search and select-all.
    /// </summary>
    public interface INewFriendsCenterRallyFriendsPopup : IContentViewWithResult<InviteFriendsPopupResult>
    {
        /// <summary>
        /// Raised with the current search text each time it changes.
        /// </summary>
        event Action<string> SearchTextChanged;
        /// <summary>
        /// Raised with the new select-all state.
        /// </summary>
        event Action<bool> SelectAllStateChanged;
        event Action InviteClicked;
        event Action InfoClicked;
        IFramePulse FramePulse { get; }
        ISearchComponent SearchComponent { get; }
        ContainerNode InfoTooltipContainer { get; }
        INewFriendsCenterPopupNavigationComponent NavigationComponent { get; }

        /// <summary>
        /// Disable and Enable act as a pair and should be called in matching order, for example
        /// while a request is running.
        /// </summary>
        void DisableSelectWidgets();

        void EnableSelectWidgets();

        void SetCreditsText(string credits);

        /// <summary>
        /// Loading is shown until the returned handle is disposed; hideFriends also hides the list
        /// during that time.
        /// </summary>
        IDisposable ShowLoading(bool hideFriends);

        void SetSelectAll(bool isSelect);

        void SetSelectAllLayout();

        void AnimateSelectAll();

        /// <summary>
        /// The send button state depends on how many friends are selected, for example disabled at
        /// zero.
        /// </summary>
        void SetSendButtonState(int selectedCount);

        /// <summary>
        /// Shows the selection as a pair, for example 3 of 10.
        /// </summary>
        void SetSelectedFriendsText(int selected, int total);

        void UpdateData(FriendViewModel[] friends);

        void SetNoFriendsLayout();

        void SetDefaultFriendsLayout();

        void AnimateSelectAllUncheck();
        void AnimateSelectAllCheck();
    }
}
