/*
 * Builds mobile top rows from the dedicated mobile top-item view, which the UI factory creates
 * without a resolved path, unlike generic rows.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Views;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem
{
    internal class RankItemViewFactoryMobile : RankItemViewFactoryBase
    {
        private readonly IUiFactory _uiFactory;

        public RankItemViewFactoryMobile(
            IUiFactory uiFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IUserAvatarViewFactory userAvatarViewFactory,
            IFlagViewFactory flagViewFactory,
            IRanksPathResolver ranksPathResolver)
            : base(uiFactory, userAvatarViewModelFactory, userAvatarViewFactory, flagViewFactory, ranksPathResolver)
        {
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// The view is created first because the avatar size depends on its FrameSize. Each top row
        /// then gets its own badge and a stub avatar of that size, and is stamped with its 1-based
        /// rank last.
        /// </summary>
        protected override IRankItemView CreateTop(int rank)
        {
            var top = _uiFactory.Create<IRankTopItemMobileView>(true);
            top.SetAchievementBadgeView(CreateBadgeView());
            top.SetDefaultAvatarView(CreateDefaultAvatarView(top.FrameSize));
            top.SetRank(rank);
            return top;
        }
    }
}
