/*
 * Fills the threshold panel of the leaderboard banner: text for the chef's points, the points
 * threshold and the user name, plus an avatar placed in "avatar_ph". The avatar view is created
 * and attached once in the constructor, so Setup only updates the texts and the avatar's view
 * model and can run any number of times.
 */
using BB.Assets;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard
{
    internal class LeaderBoardUnlockThresholdComponent : ILeaderBoardUnlockThresholdComponent
    {
        private readonly AbstractTextRendererNode _chefPointsThresholdText;
        private readonly AbstractTextRendererNode _chefPointsText;
        private readonly AbstractTextRendererNode _userNameText;
        private readonly IUserAvatarView _avatarView;

        public LeaderBoardUnlockThresholdComponent(ContainerNode rootNode, IUserAvatarViewFactory avatarViewFactory)
        {
            _chefPointsThresholdText = rootNode.FindById<AbstractTextRendererNode>("tf_chef_points_threshold");
            _chefPointsText = rootNode.FindById<AbstractTextRendererNode>("tf_chef_points");
            _userNameText = rootNode.FindById<AbstractTextRendererNode>("tf_user_name");

            var thresholdViewNode = rootNode.FindById<ContainerNode>("avatar_ph");
            // The avatar is sized to the placeholder's bounding rectangle as it is at construction
            // time.
            var avatarSize = thresholdViewNode.BoundingRect.Size();
            _avatarView = avatarViewFactory.Create(avatarSize);
            thresholdViewNode.AddChild(_avatarView);
        }

        public void Setup(int chefPoints, int chefPointsThreshold, string userName, UserAvatarViewModel userAvatarModel)
        {
            _chefPointsText.SetText(chefPoints.ToCommaSeparatedString());
            _chefPointsThresholdText.SetText(chefPointsThreshold.ToCommaSeparatedString());
            _userNameText.SetText(userName);
            // Assigning the view model is the only avatar update. The avatar node itself is not
            // recreated.
            _avatarView.ViewModel = userAvatarModel;
        }
    }
}
