/*
 * Shows the panel displayed while the user is below the leaderboard's chef-points threshold. The
 * constructor finds the three text fields and the avatar placeholder. Setup fills them with the
 * user's points, the threshold and the name, and adds a newly created avatar view.
 */
using BB.Assets;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderBoardThresholdView : UiControl, IChefLeaderBoardThresholdView
    {
        private readonly IUserAvatarViewFactory _avatarViewFactory;
        private readonly AbstractTextRendererNode _chefPointsThresholdText;
        private readonly AbstractTextRendererNode _chefPointsText;
        private readonly AbstractTextRendererNode _userNameText;
        private readonly ContainerNode _userAvatarPlaceholder;

        private IUserAvatarView _avatarView;

        public ChefLeaderBoardThresholdView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory) 
            : base(rootNode, contentManager)
        {
            _avatarViewFactory = avatarViewFactory;
            _chefPointsThresholdText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_chef_points_threshold");
            _chefPointsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_chef_points");
            _userNameText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_user_name");
            _userAvatarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("avatar_ph");
        }

        public void Setup(int chefPoints, int chefPointsThreshold, string userName, UserAvatarViewModel userAvatarModel)
        {
            // Both numbers go through the same ToCommaSeparatedString formatting, so points and
            // threshold read alike.
            _chefPointsText.SetText(chefPoints.ToCommaSeparatedString());
            _chefPointsThresholdText.SetText(chefPointsThreshold.ToCommaSeparatedString());
            _userNameText.SetText(userName);

            // The avatar is created at the placeholder's current bounding size, so the placeholder
            // needs its laid-out size when Setup runs. Each call creates and adds a new avatar
            // view and keeps only the latest in _avatarView.
            var avatarSize = _userAvatarPlaceholder.BoundingRect.Size();
            _avatarView = _avatarViewFactory.Create(avatarSize);
            _avatarView.ViewModel = userAvatarModel;
            _userAvatarPlaceholder.AddChild(_avatarView);
        }
    }
}
