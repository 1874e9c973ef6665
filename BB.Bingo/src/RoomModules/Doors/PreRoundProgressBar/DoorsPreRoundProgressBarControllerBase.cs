/*
 * Drives a pre-round badge that shows round progress as a bar. CreateBadgeViewAsync hands view
 * creation to the views factory. Once the badge is being added, the controller fills the view from
 * the info provider's round bar and refreshes it on each balance change. The subscription is made
 * in OnBadgeAdding and undone in OnBadgeRemoving, so the view is updated only while the badge is
 * present.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Doors.Common;
using Core;

namespace BB.Bingo.RoomModules.Doors.PreRoundProgressBar
{
    internal abstract class DoorsPreRoundProgressBarControllerBase<TView> : PreRoundBadgeControllerBase<TView>
        where TView : class, IDoorsPreRoundProgressBarView
    {
        private readonly IDoorsViewsFactory _viewsFactory;
        private readonly IDoorsInfoProvider _infoProvider;

        protected DoorsPreRoundProgressBarControllerBase(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IDoorsViewsFactory viewsFactory,
            IDoorsInfoProvider infoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy
        ) : base(layout, bingoEventAggregator, cityPromosService, topRankAddingItemStrategy)
        {
            _viewsFactory = viewsFactory;
            _infoProvider = infoProvider;
        }

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        protected override System.Threading.Tasks.Task<OperationResult<TView>> CreateBadgeViewAsync()
        {
            return _viewsFactory.CreatePreRoundProgressBarViewAsync<TView>(StopToken);
        }

        /// <summary>
        /// Left empty because this controller refreshes the view from balance changes rather than
        /// from this hook.
        /// </summary>
        protected override void UpdateBadgeView()
        {
        }

        protected override void OnBadgeAdding()
        {
            base.OnBadgeAdding();
            // Fills the view once before subscribing, so it shows the current progress even if no
            // balance change follows.
            UpdateBalanceValue();
            _infoProvider.BalanceChanged += UpdateBalanceValue;
        }

        protected override void OnBadgeRemoving()
        {
            // Unsubscribes before the base removal step, so no balance event reaches a view that
            // is being removed.
            _infoProvider.BalanceChanged -= UpdateBalanceValue;
            base.OnBadgeRemoving(); 
        }

        /// <summary>
        /// Reads value and size from the round bar on every call, so the view always reflects the
        /// provider's current model. For example, value 30 with size 120 is passed straight to
        /// SetProgress as (30, 120).
        /// </summary>
        protected virtual void UpdateBalanceValue() =>
            View.SetProgress(_infoProvider.RoundModel.RoundBar.ProgressBarValue,
                _infoProvider.RoundModel.RoundBar.ProgressBarSize);
    }
}
