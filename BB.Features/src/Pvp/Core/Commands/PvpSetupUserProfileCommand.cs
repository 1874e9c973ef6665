/*
 * Fills a PvP user profile component from a user model. It builds an avatar view model from the
 * profile's avatar and frame id and creates an avatar view sized to the component's avatar
 * placeholder. It then attaches that view, adds a scaled flag node to the flag placeholder and
 * finally passes the user to the component.
 */
using BB.Assets;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Core.Views;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Features.Pvp.Core.Commands
{
    internal class PvpSetupUserProfileCommand: IPvpSetupUserProfileCommand
    {
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarViewFactory _avatarViewFactory;
        private readonly IFlagViewFactory _flagViewFactory;

        public PvpSetupUserProfileCommand(
            IUserAvatarViewModelFactory avatarViewModelFactory, 
            IUserAvatarViewFactory avatarViewFactory, 
            IFlagViewFactory flagViewFactory)
        {
            _avatarViewModelFactory = avatarViewModelFactory;
            _avatarViewFactory = avatarViewFactory;
            _flagViewFactory = flagViewFactory;
        }

        /// <summary>
        /// Adds child nodes to the component's placeholders on each call, so calling it twice on
        /// the same component adds a second avatar and flag.
        /// </summary>
        public void Execute(PvpUserModel user, IPvpUserProfileComponent profileComponent)
        {
            var userAvatarViewModel = _avatarViewModelFactory.Create(user.Profile.Avatar, user.Profile.FrameId);
            // The view is created at the placeholder's current bounding size, so the placeholder
            // must be laid out before this runs.
            var userAvatarView = _avatarViewFactory.Create(profileComponent.AvatarPlaceholder.BoundingRect.Size());
            userAvatarView.ViewModel = userAvatarViewModel;
            profileComponent.AvatarPlaceholder.AddChild(userAvatarView);

            var flagNode = _flagViewFactory.Create(user.Profile.Flag);
            // AddWithScaling is used here, unlike the avatar, because the flag node is not created
            // at the placeholder's size.
            profileComponent.FlagPlaceholder.AddWithScaling(flagNode);

            profileComponent.SetInfo(user);
        }
    }
}
