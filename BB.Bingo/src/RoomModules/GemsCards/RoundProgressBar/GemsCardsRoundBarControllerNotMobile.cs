/*
 * Round bar controller variant that hides the rank panel's top items one by one before the bar is
 * added, and shows them all again after the bar is removed.
 */
using BB.Features.GemsCards;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Utils;
using Core.Utils;
using Vector2D = Monosyne.Vector2D;

namespace BB.Bingo.RoomModules.GemsCards.RoundProgressBar
{
    internal class GemsCardsRoundBarControllerNotMobile : GemsCardsRoundBarControllerBase<IGemsCardsRoundBarView>
    {
        /// <summary>
        /// Kept here because the base class holds its own layout reference privately.
        /// </summary>
        private readonly IBingoRoomLayoutView _layoutView;

        public GemsCardsRoundBarControllerNotMobile(IGemsCardsInfoProvider infoProvider, IGemsCardsViewsFactory viewsFactory, IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator, System.Func<IGemsCardsAnimator> animatorFactory, System.Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory, IGemsCardsItemsRewardsEventProducer gemsCardsItemsRewardsEventProducer) : base(infoProvider,
            viewsFactory, layoutView, bingoEventAggregator, animatorFactory, promoTimerPresenterFactory, gemsCardsItemsRewardsEventProducer)
        {
            _layoutView = layoutView;
        }

        protected override async Task OnBarShowingAsync()
        {
            await base.OnBarShowingAsync();

            // If the controller stopped during the base hook, the items stay visible and the base
            // disposes the unused view.
            if (!IsControllerAlive)
            {
                return;
            }

            // Awaited, so the base adds the bar only after every top item is hidden.
            await HideRankTopPlacesAsync();
        }

        protected override void OnBarHid()
        {
            // Runs after the bar item was removed and disposed, so the listed top items no longer
            // include the bar.
            ShowRankTopPlaces();

            base.OnBarHid();
        }

        private void ShowRankTopPlaces()
        {
            _layoutView.GetView<IRankView>().GetTopLayoutItems().ForEach(p => p.Show());
        }

        private async Task HideRankTopPlacesAsync()
        {
            // Read before the bar is added, so the bar itself is not among these items.
            IReadOnlyList<IRankItemView> items = _layoutView.GetView<IRankView>().GetTopLayoutItems();
            // Hides from last to first, awaiting each in turn. For example, with 3 items the order
            // is index 2, then 1, then 0, with no overlap between them.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                await items[i].HideAsync();
            }
        }
    }
}
