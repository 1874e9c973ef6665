/*
 * Shows an accepted-friend notification by filling a user info component from the model, and lets
 * the avatar button close the view with an OpenInventory result unless the profile's privacy is
 * JustMe.
 */
using System;
using BB.Features.Bsn.Notifications.Models;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Features.Bsn.Notifications.Views
{
    class BsnFriendNotificationView : BsnNotificationView, IBsnFriendNotificationView
    {
        readonly IBsnNotificationUserInfoComponent _userInfoComponent;

        public BsnFriendNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<AbstractNode, IBsnNotificationUserInfoComponent> componentFactory)
            : base(rootNode, contentManager)
        {
            // The component is built from the same root node the base view uses, and it is
            // disposed in OnDispose before the base view.
            _userInfoComponent = componentFactory(rootNode);
        }
        
        public void SetupView(BsnAcceptNotificationModel model)
        {
            BsnNotificationUserInfoModel userModel = model.UserInfoModel;
            
            _userInfoComponent.SetUserInfo(userModel);
            
            // For JustMe profiles the avatar button is never wired as a close trigger, so this
            // view cannot produce OpenInventory from the avatar.
            if (userModel.Profile.Privacy != Features.User.Models.Privacy.JustMe)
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
