/*
 * Puts a user avatar into a given placeholder node for the tutorial round. It creates an avatar
 * view sized to the placeholder's bounds, gives it a view model built from the user's profile
 * avatar, and adds it as a child of the placeholder.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using Monosyne.Scene.V3;
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.FtueTutorial.Round.View
{
    internal class FtueUserComponent : IFtueUserComponent
    {
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;

        public FtueUserComponent(IUserAvatarViewFactory userAvatarViewFactory, IUserAvatarViewModelFactory userAvatarViewModelFactory)
        {
            _userAvatarViewFactory = userAvatarViewFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
        }

        /// <summary>
        /// Each call adds a new avatar view; any earlier children of the placeholder are left in
        /// place.
        /// </summary>
        public void ConfigureUser(FtueUser user, ContainerNode avatarPlaceholder)
        {
            IUserAvatarView view = _userAvatarViewFactory.Create(avatarPlaceholder.BoundingRect.Size());
            view.ViewModel = _userAvatarViewModelFactory.Create(user.UserProfile.Avatar);
            avatarPlaceholder.AddChild(view);
        }
    }
}
