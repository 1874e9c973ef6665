/*
 * Configures the shared pre-round upgrade badge logic of its base class for the bingo progressive
 * module. It supplies the analytics feature name, the top-rank panel priority, an extra enable
 * condition and view creation. It also keeps the view's promo label in line with whether any
 * BingoProgressive promo is active, both when the view is created and on every badge update.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundUpgradeWidget
{
    using System;
    using System.Threading.Tasks;
    using RoomBasis.Bff.Badges;
    using RoomBasis.Bff.Common;
    using Core;
    using Room.Common.Events;
    using Common;
    using Bingo.Common.Sounds;
    using Room.Common.Layout;
    using Room.Common.Promo;
    using RoomBasis.Ranks.LeaderBoard.Top;
    using RoomBasis.Ranks.LeaderBoard.Top.Layout;

    internal class BingoProgressivePreRoundUpgradeWidgetController : PreRoundUpgradeBffModeWidgetControllerBase<IBingoProgressivePreRoundUpgradeWidgetView>
    {
        private readonly IBingoProgressiveViewsFactory _viewFactory;
        private readonly IBingoProgressiveInfoProvider _infoProvider;
        private readonly IBingoRoomPromosService _cityPromosService;

        /// <summary>
        /// The base receives a sound player built from the scene path that the path resolver gives
        /// for this widget's sounds. The path is resolved once, at construction.
        /// </summary>
        public BingoProgressivePreRoundUpgradeWidgetController(IBingoProgressiveViewsFactory viewFactory,
                                                               IBingoProgressiveInfoProvider infoProvider,
                                                               IBingoProgressivePathResolver bingoProgressivePathResolver,
                                                               IBingoRoomLayoutView layout,
                                                               BingoEventAggregator bingoEventAggregator, 
                                                               IBingoRoomPromosService cityPromosService,
                                                               IBffModuleInfoProvider bffModuleInfoProvider,
                                                               IBffAnalytics analytics,
                                                               Func<string, ICustomBingoSoundPlayer> soundPlayerFunc,
                                                               ITopRankAddingItemStrategy topRankAddingItemStrategy)
            : base(layout, bingoEventAggregator, cityPromosService, bffModuleInfoProvider, analytics, 
                    soundPlayerFunc.Invoke(bingoProgressivePathResolver.ResolvePreRoundUpgradeWidgetSoundsScenePath()), 
                    topRankAddingItemStrategy)
        {
            _viewFactory = viewFactory;
            _infoProvider = infoProvider;
            _cityPromosService = cityPromosService;
        }

        protected override string AnalyticsFeatureName => "bingo_progressive";

        /// <summary>
        /// Left empty, so a mode change triggers nothing in this controller.
        /// </summary>
        protected override void OnModeChanged(int modeIndex)
        {
        }

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        /// <summary>
        /// The badge needs both the info model's ShowBcsWidget flag and the base conditions; if
        /// either is false, the badge is disabled.
        /// </summary>
        protected override bool IsBadgeEnabled => _infoProvider.InfoModel.ShowBcsWidget && base.IsBadgeEnabled;

        protected override async Task<OperationResult<IBingoProgressivePreRoundUpgradeWidgetView>> CreateBadgeViewAsync()
        {
            var viewResult = await _viewFactory.CreatePreRoundUpgradeWidgetViewAsync(StopToken);
            // The promo state is applied only to a completed result; any other result is returned
            // untouched.
            if (viewResult.IsCompleted)
            {
                var hasActivePromos = _cityPromosService.IsAnyPromoActive(
                    PromoType.BingoProgressive);
                viewResult.Result.SetPromoState(hasActivePromos);
            }
            return viewResult;
        }

        protected override void UpdateBadgeView()
        {
            // The base update runs first and the promo label is refreshed afterwards, so the label
            // reflects promo status at each update, not only at creation.
            base.UpdateBadgeView();
            var hasActivePromos = _cityPromosService.IsAnyPromoActive(PromoType.BingoProgressive);
            View.SetPromoState(hasActivePromos);
        }
    }
}
