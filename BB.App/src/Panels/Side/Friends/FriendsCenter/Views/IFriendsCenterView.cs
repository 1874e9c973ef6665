/*
 * Main friends center panel that ends with a Unit result and can be cancelled. It raises events
 * for navigation, invite, social connect, sync, hide, table capacity change and user selection by
 * index, and takes friend lists, counts and button states from its caller. ShowSpinner and
 * ShowOverlay return IDisposable handles for the caller to dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.App.Panels.Side.Friends.FriendsCenter.Models;
using BB.Assets;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Models;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public interface IFriendsCenterView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action BackClicked;

        event Action InviteClicked;

        event Action DownClicked;

        event Action UpClicked;

        event Action SocialConnectClicked;

        /// <summary>
        /// Index here is Monosyne.MVC.Index, per the using alias.
        /// </summary>
        event Action<Index> UserClicked;

        event Action Hide;

        event Action TableCapacityChanged;

        event Action SyncClicked;

        int CurrentCapacity { get; }

        int MaxCapacity { get; }

        bool UpButtonDisabled { set; }

        bool DownButtonDisabled { set; }

        IFriendsCenterRequestsComponent FriendsCenterRequestsComponent { get; }

        ContainerNode FriendDialogPlaceholder { get; }

        FriendsDataModel DataModel { get; }

        /// <summary>
        /// Shown is a task a caller can await for the panel's appearance.
        /// </summary>
        Task Shown { get; }

        void SetTotalCount(int totalCount);

        void SetOnlineCount(int onlineCount);

        void SetFriends(IEnumerable<FriendsCenterUserModel> friends);

        void ShowFacebookConnectButton();

        void ShowSyncButton(int friendsToSync);

        void HideTopButtons();

        void SetSyncTimer(DateTime expirationTime);

        IDisposable ShowSpinner();

        IDisposable ShowOverlay();
    }
}
