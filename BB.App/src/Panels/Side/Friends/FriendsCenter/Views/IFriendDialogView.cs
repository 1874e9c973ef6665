/*
 * Tooltip that shows one friend's name, online state, avatar and city, with inventory, join and
 * unfriend-confirm actions, each reported through an event.
 */
using System;
using BB.Assets;
using BB.Features.SocialNetwork.Friends.Models;
using BB.UI.Controls;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public interface IFriendDialogView : ITooltip
    {
        event Action InventoryClicked;

        event Action UnfriendConfirmed;

        event Action JoinClicked;

        event Action Close;

        string Name { set; }

        bool Online { set; }

        bool UnfriendButtonDisabled { set; }

        bool InventoryButtonDisabled { set; }

        /// <summary>
        /// Join can be enabled, disabled or locked through methods, while the unfriend and
        /// inventory buttons use write-only flags.
        /// </summary>
        void SetEnableJoinButton(bool enabled);

        void LockJoinButton();

        void SetAvatar(FriendsCenterUserModel user, bool withSocialIndication, bool withBbIndication);

        void SetUserInCity(string cityName);

        void SetUserCannotJoinToFriendCity(string cityName);
    }
}
