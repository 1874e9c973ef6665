/*
 * Uses the bar view interface as its view type and adds no behaviour to the base, so the bar joins
 * the top layout next to the existing rank items without hiding them.
 */
using BB.Features.GemsCards;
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
    internal class GemsCardsRoundBarControllerMobile : GemsCardsRoundBarControllerBase<IGemsCardsRoundBarView>
    {
        /// <summary>
        /// Every dependency is passed straight to the base, and this class keeps none of them
        /// itself.
        /// </summary>
        public GemsCardsRoundBarControllerMobile(IGemsCardsInfoProvider infoProvider, IGemsCardsViewsFactory viewsFactory, IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator, System.Func<IGemsCardsAnimator> animatorFactory, System.Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory, IGemsCardsItemsRewardsEventProducer gemsCardsItemsRewardsEventProducer) : base(infoProvider, viewsFactory, layoutView, bingoEventAggregator, animatorFactory, promoTimerPresenterFactory, gemsCardsItemsRewardsEventProducer)
        {
        }
    }
}
