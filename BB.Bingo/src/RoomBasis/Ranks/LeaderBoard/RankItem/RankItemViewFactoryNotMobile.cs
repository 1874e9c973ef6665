/*
 * Builds top rows for non-mobile layouts from the same resolved rank item view path that generic
 * rows use, and adds Bff max-mode setup when that module is active.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem
{
    internal class RankItemViewFactoryNotMobile : RankItemViewFactoryBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IRanksPathResolver _ranksPathResolver;

        public RankItemViewFactoryNotMobile(
            IUiFactory uiFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IUserAvatarViewFactory userAvatarViewFactory,
            IFlagViewFactory flagViewFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IRanksPathResolver ranksPathResolver)
            : base(uiFactory, userAvatarViewModelFactory, userAvatarViewFactory, flagViewFactory, ranksPathResolver)
        {
            _uiFactory = uiFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _ranksPathResolver = ranksPathResolver;
        }

        /// <summary>
        /// The Bff max mode is applied only while the provider reports IsActive; otherwise
        /// SetMaxBffMode is not called at all. The badge and stub avatar are attached next, with
        /// the avatar sized from the created view's FrameSize. The rank is set last.
        /// </summary>
        protected override IRankItemView CreateTop(int rank)
        {
            var top = _uiFactory.Create<IRankItemView>(_ranksPathResolver.ResolveRankItemViewPath(), true);
            if (_bffModuleInfoProvider.IsActive)
            {
                top.SetMaxBffMode(_bffModuleInfoProvider.GetMaxModeIndex());
            }

            top.SetAchievementBadgeView(CreateBadgeView());
            top.SetDefaultAvatarView(CreateDefaultAvatarView(top.FrameSize));

            top.SetRank(rank);
            return top;
        }
    }
}
