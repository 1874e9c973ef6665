/*
 * Builds the mobile rank view for the Lightning module. The view is loaded from the path that the
 * Lightning path resolver gives, and a set of top-item views from the shared rank-item factory is
 * attached to it. The result is returned as an IRankView. Whether this factory is in use follows
 * the Lightning info provider's IsActive flag.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomModules.Lightning.Common;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.Lightning.Rank
{
    internal class LightningModuleRankViewFactoryMobile : IModuleRankViewMobileFactory
    {
        private readonly ILightningInfoProvider _infoProvider;
        private readonly ILightningPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly IRankItemViewFactory _rankItemViewFactory;

        [UsedImplicitly]
        public LightningModuleRankViewFactoryMobile(
            ILightningInfoProvider infoProvider,
            ILightningPathResolver pathResolver,
            IUiFactory uiFactory,
            IRankItemViewFactory rankItemViewFactory
        )
        {
            _infoProvider = infoProvider;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _rankItemViewFactory = rankItemViewFactory;
        }

        public bool IsActive => _infoProvider.IsActive;

        public IRankView Create()
        {
            // The created ILightningRankView is cast to IRankView, so the view built from this
            // path must implement both interfaces.
            var moduleRankView = (IRankView) _uiFactory.Create<ILightningRankView>(_pathResolver.ResolveRankViewMobilePath());
            // The top-item views come from the shared factory and are handed to the module view
            // before it is returned, so the caller gets a view that already holds them.
            var rankView = _rankItemViewFactory.CreateTopViews(1);
            moduleRankView.SetTopItemsViews(rankView);
            return moduleRankView;
        }
    }
}
