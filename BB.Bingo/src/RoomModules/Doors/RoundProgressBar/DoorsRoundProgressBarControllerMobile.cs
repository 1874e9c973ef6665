/*
 * Mobile Doors bar that toggles between collapsed and expanded when tapped. It subscribes to
 * Clicked after the base has shown the bar and unsubscribes while hiding. Expanding the bar hides
 * the rank top places, and collapsing it shows them again; both animations run in parallel.
 */
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;

namespace BB.Bingo.RoomModules.Doors.RoundProgressBar
{
    internal class DoorsRoundProgressBarControllerMobile : DoorsRoundProgressBarControllerBase<IDoorsRoundProgressBarViewMobile>
    {
        /// <summary>
        /// A separate copy is kept because the base class field is private.
        /// </summary>
        private readonly IBingoRoomLayoutView _layoutView;

        public DoorsRoundProgressBarControllerMobile(IBingoSession bingoSession, IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator, IItemModFlyAnimator flyAnimator,
            IDoorsInfoProvider infoProvider, IDoorsViewsFactory viewsFactory, System.Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory) :
            base(bingoSession, layoutView, bingoEventAggregator, flyAnimator, infoProvider, viewsFactory, promoTimerPresenterFactory)
        {
            _layoutView = layoutView;
        }

        protected override async Task OnBarShowedAsync()
        {
            await base.OnBarShowedAsync();
            // Subscribed only after the base hook, so a tap cannot reach a bar that has not been
            // fully shown.
            BarView.Clicked += OnViewClicked;
        }

        protected override async Task OnBarHiddingAsync()
        {
            await base.OnBarHiddingAsync();
            // Runs before HideBar disposes the view, so the handler does not outlive it.
            BarView.Clicked -= OnViewClicked;
        }
        
        /// <summary>
        /// Event handler, hence async void; it awaits the rank list and bar animations together.
        /// </summary>
        private async void OnViewClicked()
        {
            if (BarView.Collapsed)
            {
                await Task.WhenAll(
                    _layoutView.GetView<IRankView>().HideRankTopPlacesInTurnAsync(StopToken), 
                    BarView.UncollapseAsync()
                );
            }
            else
            {
                await Task.WhenAll(
                    _layoutView.GetView<IRankView>().ShowRankTopPlacesInTurnAsync(StopToken), 
                    BarView.CollapseAsync()
                );
            }
        }
    }
}
