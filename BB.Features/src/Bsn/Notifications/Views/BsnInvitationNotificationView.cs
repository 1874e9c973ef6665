/*
 * Invitation notification view that adds accept and decline buttons to the base close button and
 * fills a user info component with the sender's name and avatar. Each button completes the
 * notification with its own result through the base class.
 */
using System;
using BB.Features.Bsn.Notifications.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Config;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


namespace BB.Features.Bsn.Notifications.Views
{
    internal class BsnInvitationNotificationView : BsnNotificationView, IBsnInvitationNotificationView
    {
        private readonly IBsnNotificationUserInfoComponent _userInfoComponent;

        public BsnInvitationNotificationView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager,
            Func<AbstractNode, IBsnNotificationUserInfoComponent> componentFactory) : base(rootNode, contentManager)
        {
            // The component factory receives this view's root node, so the component looks up its
            // nodes inside this hierarchy.
            _userInfoComponent = componentFactory(rootNode);

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("accept_btn"), BsnNotificationInvitationResult.Accept);
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("decline_btn"), BsnNotificationInvitationResult.Decline);
        }

        public void SetupView(BsnInviteNotificationModel model)
        {
            var profileModel = model.UserInfoModel;

            _userInfoComponent.SetUserInfo(profileModel);
            // Only public profiles make the avatar button complete with OpenInventory. For other
            // privacy values, this class attaches no handler to the avatar.
            if(profileModel.Profile.Privacy == Features.User.Models.Privacy.Public)
            {
                HandleCloseButton(_userInfoComponent.UserAvatarButton, BsnNotificationInvitationResult.OpenInventory);
            }

        }

        protected override void OnDispose()
        {
            _userInfoComponent.Dispose();
            base.OnDispose();
        }
    }
}
