/*
 * Builds the view objects for leaderboard rows: generic rank rows, pre-ranked top rows, avatars
 * and flags. Generic rows and badges are loaded through the UI factory from paths given by the
 * ranks path resolver, and each generic row gets a freshly built achievement badge attached. Top
 * rows come from CreateTop, which each subclass supplies. Subclasses call CreateBadgeView and
 * CreateDefaultAvatarView so that their top rows share the same badge and placeholder avatar
 * setup.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.AchievementBadge.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem
{
    internal abstract class RankItemViewFactoryBase : IRankItemViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly IFlagViewFactory _flagViewFactory;
        private readonly IRanksPathResolver _ranksPathResolver;

        protected abstract IRankItemView CreateTop(int rank);

        protected RankItemViewFactoryBase(
            IUiFactory uiFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IUserAvatarViewFactory userAvatarViewFactory,
            IFlagViewFactory flagViewFactory,
            IRanksPathResolver ranksPathResolver)
        {
            _uiFactory = uiFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _userAvatarViewFactory = userAvatarViewFactory;
            _flagViewFactory = flagViewFactory;
            _ranksPathResolver = ranksPathResolver;
        }

        /// <summary>
        /// Calls CreateTop once per slot with 1-based ranks, so an amount of 3 yields views for
        /// ranks 1, 2 and 3 at indexes 0 to 2. An amount of 0 gives an empty array, and a negative
        /// amount makes the array allocation throw.
        /// </summary>
        public IRankItemView[] CreateTopViews(int amount)
        {
            var rankItemViews = new IRankItemView[amount];
            for (var i = 0; i < amount; i++)
            {
                var rank = i + 1;
                var rankItemView = CreateTop(rank);
                rankItemViews[i] = rankItemView;
            }

            return rankItemViews;
        }

        public IRankItemView CreateRankItemView()
        {
            var badgeView = _uiFactory.Create<IAchievementBadgeView>(_ranksPathResolver.ResolveBadgePath(), true);
            var rankItemView = _uiFactory.Create<IRankItemView>(_ranksPathResolver.ResolveRankItemViewPath(), true);
            rankItemView.SetAchievementBadgeView(badgeView);

            return rankItemView;
        }

        /// <summary>
        /// The current user's avatar model comes from the factory's parameterless overload. Other
        /// users get a model built from their own avatar data and frame id.
        /// </summary>
        public IUserAvatarView CreateUserAvatarView(RankUser user, Size size)
        {
            var userAvatarView = _userAvatarViewFactory.Create(size);
            if (user.IsCurrentUser)
            {
                userAvatarView.ViewModel = _userAvatarViewModelFactory.Create();
            }
            else
            {
                // FrameId arrives as a string. "12" gives frame 12, while a null or non-numeric
                // value such as "abc" fails to parse and falls back to frame 0.
                if (!int.TryParse(user.FrameId, out var userAvatarFrameId))
                {
                    userAvatarFrameId = 0;
                }

                userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(user.Avatar, userAvatarFrameId);
            }

            return userAvatarView;
        }

        public ContainerNode CreateFlag(string flag)
        {
            return _flagViewFactory.Create(flag);
        }

        protected IAchievementBadgeView CreateBadgeView()
        {
            return _uiFactory.Create<IAchievementBadgeView>(_ranksPathResolver.ResolveBadgePath(), true);
        }

        /// <summary>
        /// Gives a top row a placeholder avatar, built from UserAvatarModel.Stub at the size the
        /// caller passes.
        /// </summary>
        protected IUserAvatarView CreateDefaultAvatarView(Size size)
        {
            var avatarView = _userAvatarViewFactory.Create(size);
            avatarView.ViewModel = _userAvatarViewModelFactory.Create(UserAvatarModel.Stub);

            return avatarView;
        }
    }
}
