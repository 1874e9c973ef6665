/*
 * Supplies the Bingo 90 sizing and alignment rules to the shared card layout base class. The
 * constructor only forwards its dependencies, and the overrides answer the base's layout
 * questions: the group size, the vertical and horizontal alignment, each card's preferred size,
 * and where the group node is attached. Both the group size and the attach point come from
 * CardsLayoutPlaceholder, so the group is sized to the node that holds it.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Commands;
using BB.Features.FreezeMonitor;
using Core;
using EventStream;
using Monosyne;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
    /// <summary>
    /// Holds no state of its own; card count and placeholder are read from the base on every query.
    /// </summary>
    internal class Bingo90CardLayoutController : CardLayoutControllerBase
    {
        /// <summary>
        /// Passes all twelve dependencies to the base unchanged and in the same order.
        /// </summary>
        public Bingo90CardLayoutController(Parameters parameters,
                                                IBingoCardsInfoProvider bingoCardsInfoProvider,
                                                ICreateControllerCommand createControllerCommand,
                                                IBingoRoomLayoutView bingoRoomLayout,
                                                IBingoSession bingoSession,
                                                BingoEventAggregator eventAggregator,
                                                IBingoCardsCommunicationService bingoCardsCommunicationService,
                                                IBingo90CardsFactory bingoCardsFactory,
                                                IFreezeMonitorSettings freezeMonitorSettings,
                                                IFreezeMonitorFactory freezeMonitorFactory,
                                                Game game,
                                                IEventStream eventStream)
            : base(parameters,
                   bingoCardsInfoProvider,
                   createControllerCommand,
                   bingoRoomLayout,
                   bingoSession,
                   eventAggregator,
                   bingoCardsCommunicationService,
                   bingoCardsFactory,
                   freezeMonitorSettings,
                   freezeMonitorFactory,
                   game,
                   eventStream) { }

        /// <summary>
        /// Expression-bodied, so the placeholder's bounding rectangle is measured again on each
        /// read and follows later changes to the placeholder.
        /// </summary>
        protected override Size LayoutGroupSize => CardsLayoutPlaceholder.BoundingRect.Size();
        /// <summary>
        /// Four or more cards are aligned to the top, presumably because they overflow vertical
        /// space, while fewer are centered.
        /// </summary>
        protected override SegmentAlignMode VerticalAlign => Cards.Count >= 4 ? SegmentAlignMode.Start : SegmentAlignMode.Center;
        /// <summary>
        /// Horizontal alignment stays centered whatever the card count, unlike the vertical rule.
        /// </summary>
        protected override SegmentAlignMode HorizontalAlign => SegmentAlignMode.Center;

        protected override Size GetCardPreferredSize(ICardView view)
        {
            // The direct cast throws InvalidCastException for any view that does not implement
            // IBingo90CardView.
            var cardView = (IBingo90CardView) view;
            // A single card uses a dedicated larger size; several cards share the size returned
            // for the true flag.
            return Cards.Count == 1 ? cardView.SingleCardNotMobileSize : cardView.GetCardSize(true);
        }

        /// <summary>
        /// The whole group goes under the placeholder, whose bounds also set the layout size above.
        /// </summary>
        protected override void SetCardsGroup(LayoutGroupNode layoutGroupNode) => CardsLayoutPlaceholder.AddChild(layoutGroupNode);
    }
}
