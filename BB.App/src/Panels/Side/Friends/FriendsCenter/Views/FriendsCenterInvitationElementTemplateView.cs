/*
 * Supplies the user-specific parts of one friends center invitation row: the base class receives
 * the root node, content manager and avatar view factory, and these overrides give it the shown
 * name, the avatar view model and the profile button state. Name and avatar read UserModel, while
 * the button state is decided from the data model passed in.
 */
using BB.Assets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Bsn.Shared.Models;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public class FriendsCenterInvitationElementTemplateView : FriendsCenterInvitationElementTemplateViewBase
    {
        /// <summary>
        /// Only used to build avatar view models; the avatar view factory goes to the base class
        /// instead.
        /// </summary>
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;

        public FriendsCenterInvitationElementTemplateView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, 
            IUserAvatarViewModelFactory avatarViewModelFactory) : base(rootNode, contentManager, avatarViewFactory) {
            _avatarViewModelFactory = avatarViewModelFactory;
        }

        protected override string GetUserName()
        {
            return UserModel.Profile.UserName;
        }

        protected override UserAvatarViewModel GetUserAvatarViewModel()
        {
            // The avatar view model combines the profile's avatar with the frame id kept on the
            // user model.
            return _avatarViewModelFactory.Create(UserModel.Profile.Avatar, UserModel.FrameId);
        }

        protected override void SetProfileButton(FriendsCenterInvitationElementDataModel model)
        {
            // The "mitzy" user id gets no profile button at all. Other users get an enabled button
            // only when their privacy is FacebookFriends, and a disabled one otherwise.
            if (model.User.Profile.UserId == "mitzy")
            {
                HideProfileButton();
            }
            else if (model.User.Profile.Privacy == BB.Features.User.Models.Privacy.FacebookFriends)
            {
                EnableProfileButton();
            }
            else
            {
                DisableProfileButton();
            }
        }
    }
}
