/*
 * Shows the Gems card balance as a badge before the round and keeps the number current while the
 * badge is on screen. The base controller creates the view through CreateBadgeViewAsync and then
 * calls OnBadgeAdding and OnBadgeRemoving. On adding, the view is shown, filled with the current
 * balance and subscribed to BalanceChanged. On removing, the hide animation is awaited first, then
 * the handler is detached and base cleanup runs.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.GemsCards.Common;
using Core;
using System.Threading.Tasks;

#pragma warning disable 8618

namespace BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.ProgressBar
{
    internal class GemsCardsBadgeController : PreRoundBadgeControllerBase<IGemsCardsBadgeView>
    {
        private readonly IGemsCardsViewsFactory _badgeViewFactory;
        private readonly IGemsCardsInfoProvider _gemsCardsInfoProvider;

        public GemsCardsBadgeController(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IGemsCardsViewsFactory badgeViewFactory,
            IGemsCardsInfoProvider infoProvider,
            IBingoRoomPromosService cityPromosService,
            ITopRankAddingItemStrategy topRankAddingItemStrategy
            ) : base(layout, bingoEventAggregator, cityPromosService, topRankAddingItemStrategy)
        {
            _badgeViewFactory = badgeViewFactory;
            _gemsCardsInfoProvider = infoProvider;
        }

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        /// <summary>
        /// The view comes from the factory, and StopToken cancels its creation.
        /// </summary>
        protected override Task<OperationResult<IGemsCardsBadgeView>> CreateBadgeViewAsync() => _badgeViewFactory.CreateProgressBarBadgeAsync(StopToken);
        /// <summary>
        /// Left empty because balance refreshes arrive through the BalanceChanged handler rather
        /// than through this hook.
        /// </summary>
        protected override void UpdateBadgeView()
        {
        }

        protected override void OnBadgeAdding()
        {
            base.OnBadgeAdding();
            
            View.Show();
            
            // The balance is written before subscribing, so the badge shows the current value at
            // once instead of staying blank until the next change.
            UpdateBalanceValue();

            _gemsCardsInfoProvider.BalanceChanged += UpdateBalanceValue;
        }

        protected override async void OnBadgeRemoving()
        {
            // Because of this await, the handler stays attached and base removal waits until the
            // hide animation finishes.
            await View.HideAsync();
            
            _gemsCardsInfoProvider.BalanceChanged -= UpdateBalanceValue;
            base.OnBadgeRemoving();
        }

        private void UpdateBalanceValue()
        {
            View.SetProgress(_gemsCardsInfoProvider.Balance);
        }
    }
}
