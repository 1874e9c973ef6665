/*
 * Shows one team member in a gift request, either as an avatar plus a name or as an empty slot.
 * The constructor finds the avatar container and name text in the member node, creates an avatar
 * view sized to the container and adds it as a child. SetUser and SetDefault then switch the
 * member node between its "static_member" and "none" states.
 */
using BB.Assets;
using BB.Features.Teams.Chat.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Chat.Views
{
    internal class TeamChatGiftRequestUserComponent
    {
        private readonly IControlComponentHolder _memberStates;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _userAvatarView;
        private readonly AbstractTextRendererNode _userNameText;

        public TeamChatGiftRequestUserComponent(ControlNode member, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory)
        {
            _memberStates = member;
            _avatarViewModelFactory = avatarViewModelFactory;
            var avatarContainer = member.FindByIdAndVerify<ContainerNode>(TeamChatAndGiftRequestConfig.Id.MemberAvatar);

            _userAvatarView = avatarViewFactory.Create(avatarContainer.BoundingRect.Size());
            avatarContainer.AddChild(_userAvatarView);

            _userNameText = member.FindByIdAndVerify<AbstractTextRendererNode>(TeamChatAndGiftRequestConfig.Id.MemberText);
        }

        public void SetUser(TeamChatUserInfoModel user)
        {
            _memberStates.ToState("static_member");
            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(user.AvatarModel);
            _userNameText.SetTextInToBounds(user.Name);
        }

        public void SetDefault()
        {
            // The avatar view model is left as it was; only the state and the name are reset.
            _memberStates.ToState("none");
            _userNameText.SetTextInToBounds(string.Empty);
        }
    }
}
