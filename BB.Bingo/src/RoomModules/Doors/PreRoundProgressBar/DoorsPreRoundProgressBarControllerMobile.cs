/*
 * Mobile variant of the pre-round progress controller that adds a tap toggle. Each click on the
 * view either expands the bar while hiding the leaderboard's top places, or collapses it while
 * showing them again, with both animations running concurrently. The click handler is attached
 * after the base adding step and detached before the base removing step.
 */
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Doors.Common;

namespace BB.Bingo.RoomModules.Doors.PreRoundProgressBar
{
    internal class DoorsPreRoundProgressBarControllerMobile : DoorsPreRoundProgressBarControllerBase<IDoorsPreRoundProgressBarViewMobile>
    {
        /// <summary>
        /// Kept so click handling can reach the rank view through the layout.
        /// </summary>
        private readonly IBingoRoomLayoutView _layout;
        private readonly IDoorsViewsFactory _viewsFactory;
        private readonly IDoorsInfoProvider _infoProvider;

        public DoorsPreRoundProgressBarControllerMobile(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IDoorsViewsFactory viewsFactory,
            IDoorsInfoProvider infoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy
        ) : base(layout, bingoEventAggregator, cityPromosService, viewsFactory, infoProvider, topRankAddingItemStrategy)
        {
            _layout = layout;
        }

        protected override void OnBadgeAdding()
        {
            base.OnBadgeAdding();
            View.Clicked += OnViewClicked;
        }

        protected override void OnBadgeRemoving()
        {
            View.Clicked -= OnViewClicked;
            base.OnBadgeRemoving();
        }

        /// <summary>
        /// Async void because it serves as an event handler. Task.WhenAll runs the leaderboard
        /// animation and the bar animation side by side.
        /// </summary>
        private async void OnViewClicked()
        {
            // The view flips Collapsed as soon as CollapseAsync or UncollapseAsync starts, so the
            // next click goes the other way.
            if (View.Collapsed)
            {
                await Task.WhenAll(
                    _layout.GetView<IRankView>().HideRankTopPlacesInTurnAsync(StopToken),
                    View.UncollapseAsync()
                );
            }
            else
            {
                await Task.WhenAll(
                    _layout.GetView<IRankView>().ShowRankTopPlacesInTurnAsync(StopToken),
                    View.CollapseAsync()
                );
            }
        }
    }
}
