/*
 * Cancellable friends popup that returns a FriendsPanelPopupResult; it holds a page view,
 * write-only totals and a selected friend, and raises events for back, invite, social connect, and
 * inventory or join on a given friend.
 */
using System;
using BB.App.Panels.Side.Friends.Models;
using BB.Assets;
using BB.Controllers;

namespace BB.App.Panels.Side.Friends.Views
{
    public interface IFriendsPanelPopup : IContentViewWithResult<FriendsPanelPopupResult>, ICancallable
    {
        event Action BackClicked;

        event Action InviteClicked;

        event Action<FriendViewModel> InventoryClicked;

        event Action<FriendViewModel> JoinClicked;

        event Action ConnectToFacebookClicked;

        IFriendsPageView PageView { get; }

        int FriendsTotal { set; }

        int FriendsOnline { set; }

        FriendData Friend { set; }

        /// <summary>
        /// Returns the popup so the setting can be chained with other setup.
        /// </summary>
        IFriendsPanelPopup WithFriends(bool showFriends);
    }
}
