/*
 * One leaderboard row. It fills points, name and avatar, picks a rank display and a background
 * highlight from the view model, and exposes visibility through its root node so the banner can
 * hide rows it has no data for. All node lookups and the avatar's creation and attachment happen
 * once, in the constructor.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard
{
    internal class LeaderBoardUserComponent : ILeaderBoardUserComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly AbstractTextRendererNode _chefPoints;
        private readonly AbstractTextRendererNode _userName;
        private readonly AbstractTextRendererNode _rank;
        private readonly IControlComponentHolder _rankStates;
        private readonly IControlComponentHolder _backgroundStates;
        private readonly IUserAvatarView _avatarView;

        public LeaderBoardUserComponent(ContainerNode rootNode, IUserAvatarViewFactory avatarViewFactory)
        {
            _rootNode = rootNode;
            _chefPoints = rootNode.FindById<AbstractTextRendererNode>("tf_chef_points");
            _userName = rootNode.FindById<AbstractTextRendererNode>("tf_user_name");
            _rank = rootNode.FindById<AbstractTextRendererNode>("tf_rank");
            _rankStates = rootNode.FindById<IControlComponentHolder>("rank_states");
            _backgroundStates = rootNode.FindById<IControlComponentHolder>("bg_line_user");

            var avatarNode = rootNode.FindById<ContainerNode>("avatar_ph");
            var avatarSize = avatarNode.BoundingRect.Size();
            _avatarView = avatarViewFactory.Create(avatarSize);
            avatarNode.AddChild(_avatarView);
        }

        /// <summary>
        /// Forwards to the row's container node, which is how the preview banner hides rows left
        /// without a model.
        /// </summary>
        public bool Hidden
        {
            get { return _rootNode.Hidden; }
            set { _rootNode.Hidden = value; }
        }

        public void SetData(LeaderBoardUserViewModel model)
        {
            _chefPoints.SetText(model.UserModel.ChefPoints.ToCommaSeparatedString());
            _userName.SetText(model.UserModel.Name);
            SetupRank(model);
            SetupBackground(model);

            _avatarView.ViewModel = model.AvatarModel;
        }

        /// <summary>
        /// Three outcomes are possible. No rank gives the "empty" state. A badge uses a state named
        /// from the rank, so rank 2 becomes "rank_2". Otherwise rank 15 is written as text "15"
        /// under the generic "rank_n" state. The view model decides which ranks are badges; this
        /// code only builds the state name.
        /// </summary>
        private void SetupRank(LeaderBoardUserViewModel model)
        {
            if (model.ShouldShowRank)
            {
                if (model.ShouldShowRankAsBadge)
                {
                    _rankStates.ToState("rank_" + model.UserModel.Rank);
                }
                else
                {
                    _rank.SetText(model.UserModel.Rank.ToString());
                    _rankStates.ToState("rank_n");
                }
            }
            else
            {
                _rankStates.ToState("empty");
            }
        }

        /// <summary>
        /// Picks the highlight by the runtime type of UserModel. The current chef's row uses
        /// "floating_user" when IsFloating and "user" otherwise, and every other row uses
        /// "all_users".
        /// </summary>
        private void SetupBackground(LeaderBoardUserViewModel model)
        {
            if (model.UserModel is CurrentChefLeaderBoardUserModel)
            {
                if (model.IsFloating)
                {
                    _backgroundStates.ToState("floating_user");
                }
                else
                {
                    _backgroundStates.ToState("user");
                }
            }
            else
            {
                _backgroundStates.ToState("all_users");
            }
        }
    }
}
