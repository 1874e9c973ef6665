/*
 * Desktop round progress controller that coordinates the bar with the leaderboard. When the bar
 * shows, the leaderboard top places are hidden, and once the bar is hidden they are shown again.
 * The base class handles the bar itself; this type only hooks its showing and hidden steps.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;

namespace BB.Bingo.RoomModules.Doors.RoundProgressBar
{
    internal class DoorsRoundProgressBarControllerNotMobile
        : DoorsRoundProgressBarControllerBase<IDoorsRoundProgressBarView>
    {
        /// <summary>
        /// Kept so the showing and hidden hooks can reach the rank view.
        /// </summary>
        private readonly IBingoRoomLayoutView _layoutView;

        public DoorsRoundProgressBarControllerNotMobile(
            IBingoSession bingoSession,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemModFlyAnimator flyAnimator,
            IDoorsInfoProvider infoProvider,
            IDoorsViewsFactory viewsFactory,
            Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory
        ) : base(bingoSession, layoutView, bingoEventAggregator, flyAnimator, infoProvider, viewsFactory,
            promoTimerPresenterFactory)
        {
            _layoutView = layoutView;
        }

        protected override async Task OnBarShowingAsync()
        {
            await base.OnBarShowingAsync();
            // The awaited base showing step can outlast the controller, so this returns early
            // rather than touching the rank view after the controller stops.
            if (!IsControllerAlive)
                return;

            await _layoutView.GetView<IRankView>()
                .HideRankTopPlacesInTurnAsync(StopToken);
        }

        protected override void OnBarHidden()
        {
            // Top places are restored before the base hidden step runs. The call is not awaited,
            // so the show animation runs on its own.
            _layoutView.GetView<IRankView>()
                .ShowRankTopPlacesAsync();

            base.OnBarHidden();
        }
    }
}
