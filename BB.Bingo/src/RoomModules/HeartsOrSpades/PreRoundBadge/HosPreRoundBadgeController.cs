/*
 * Runs the Hearts or Spades pre-round badge on top of a shared base controller, which receives the
 * layout, events, promos, module info, analytics, the feature's sound player and the rank-item
 * strategy. This class adds the feature's view, an extra enable condition and the reward shown for
 * the selected mode. When the mode changes, its index is turned into a mode id through the module
 * model and matched against the round model's max rewards. The view then gets the reward text and
 * either the promo or the normal state.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Bff.Badges;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.HeartsOrSpades.Common;
using Core;

namespace BB.Bingo.RoomModules.HeartsOrSpades.PreRoundBadge
{
    internal class HosPreRoundBadgeController : PreRoundUpgradeBffModeWidgetControllerBase<IHosPreRoundBadgeView>
    {
        private readonly IHosViewsFactory _viewFactory;
        private readonly IHosInfoProvider _infoProvider;
        private readonly IBingoRoomPromosService _cityPromosService;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        /// <summary>
        /// The sound player given to the base is the one the provider returns for the
        /// HeartsOrSpades modifier. The promos service and module info provider go to the base and
        /// are also kept here for OnModeChanged.
        /// </summary>
        public HosPreRoundBadgeController(IHosViewsFactory viewFactory, IHosInfoProvider infoProvider, IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator, IBingoRoomPromosService cityPromosService, IBffModuleInfoProvider bffModuleInfoProvider,
            IBffAnalytics analytics, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider, ITopRankAddingItemStrategy topRankAddingItemStrategy)
            : base(layout, bingoEventAggregator, cityPromosService, bffModuleInfoProvider, analytics,
                modsSoundPlayerProvider.Provide(BingoModifiers.HeartsOrSpades), topRankAddingItemStrategy)
        {
            _viewFactory = viewFactory;
            _infoProvider = infoProvider;
            _cityPromosService = cityPromosService;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        protected override string AnalyticsFeatureName => "hos";
        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        /// <summary>
        /// The badge shows only when the round model enables the widget and the base conditions
        /// also allow it.
        /// </summary>
        protected override bool IsBadgeEnabled =>
            _infoProvider.RoundModel.ShowBcsWidget && base.IsBadgeEnabled;

        /// <summary>
        /// The controller's stop token is passed to the factory so that view creation can be
        /// cancelled along with the controller.
        /// </summary>
        protected override Task<OperationResult<IHosPreRoundBadgeView>> CreateBadgeViewAsync() =>
            _viewFactory.CreatePreRoundBadgeAsync(StopToken);

        protected override void OnModeChanged(int modeIndex)
        {
            // The index is used on Modes directly, so an index outside the list throws before any
            // reward lookup.
            var selectedMode = _bffModuleInfoProvider.Model.Modes[modeIndex];
            // Every mode must have an entry in MaxRewards, or First throws.
            var maxModeReward = _infoProvider.RoundModel.MaxRewards.First(r => r.ModeId == selectedMode.ModeId);
            // OldReward marks a promotion price. While BetterLoot is active, the boosted current
            // reward is shown with the old one beside it. Otherwise the old amount is shown as the
            // normal reward.
            if (maxModeReward.OldReward != null)
            {
                // The promo is checked on each mode change, so the state shown follows the promo
                // status at that moment.
                if(_cityPromosService.IsPromoActive(PromoType.BetterLoot))
                {
                    View.SetRewardText(maxModeReward.CurrentReward.Amount.ToCommaSeparatedString());
                    View.SetOldRewardText(maxModeReward.OldReward.Amount.ToCommaSeparatedString());
                    View.SetPromoRewardState();
                    
                }
                else
                {
                    // Without the promo, only the old amount is shown and the current reward is
                    // not displayed.
                    View.SetRewardText(maxModeReward.OldReward.Amount.ToCommaSeparatedString());
                    View.SetNormalRewardState();
                }
            }
            else
            {
                View.SetRewardText(maxModeReward.CurrentReward.Amount.ToCommaSeparatedString());
                View.SetNormalRewardState();
            }
        }
    }
}
