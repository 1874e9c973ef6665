/*
 * Shows a user's name and avatar inside a notification. The constructor finds the name text, the
 * frame placeholder and the avatar button under the given root, then creates an avatar view sized
 * to the placeholder's bounding rectangle and adds it as a child. SetUserInfo replaces the name
 * and the avatar view model. Dispose removes the avatar view with the Dispose remove mode.
 */
using BB.Assets;
using BB.Features.Bsn.Notifications.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Notifications.Views
{
    public class BsnNotificationUserInfoComponent : IBsnNotificationUserInfoComponent
    {
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly AbstractTextRendererNode _userNameNode;
        private readonly ContainerNode _framePlaceholder;
        private readonly IUserAvatarView _avatarView;

        /// <summary>
        /// Exposed so that views can attach click handling; BsnInvitationNotificationView does this
        /// only for public profiles.
        /// </summary>
        public AbstractButtonNode UserAvatarButton { get; }

        public BsnNotificationUserInfoComponent(AbstractNode rootNode, 
            IUserAvatarViewModelFactory avatarViewModelFactory, IUserAvatarViewFactory avatarViewFactory)
        {
            _userNameNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_name");
            _framePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("frame_placeholder");
            UserAvatarButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("friend_btn");
            _avatarViewModelFactory = avatarViewModelFactory;
            _avatarView = avatarViewFactory.Create(_framePlaceholder.BoundingRect.Size());
            _framePlaceholder.AddChild(_avatarView);
        }

        public void SetUserInfo(BsnNotificationUserInfoModel model)
        {
            _userNameNode.SetText(model.Profile.UserName);
            // A new view model is created from the avatar and frame id on every call, so calling
            // SetUserInfo again swaps the shown user.
            _avatarView.ViewModel = _avatarViewModelFactory.Create(model.Profile.Avatar, model.FrameId);
        }

        public void Dispose()
        {
            _framePlaceholder.RemoveChild(_avatarView, ComponentRemoveMode.Dispose);
        }

    }
}
