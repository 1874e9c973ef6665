/*
 * Lays out a round's bingo cards inside the room layout's cards placeholder: the layout group
 * takes the placeholder's size and is added to it as a child. Alignment and each card's preferred
 * size depend only on whether there is one card or more. Every dependency is forwarded unchanged
 * to CardLayoutControllerBase.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Commands;
using BB.Features.FreezeMonitor;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using EventStream;

namespace BB.Bingo.RoomBasis.BingoCards.RoundLayout
{
    [UsedImplicitly]
    internal class CardLayoutController:
        CardLayoutControllerBase
    {
        public CardLayoutController(
            Parameters parameters,
            [NotNull] IBingoCardsInfoProvider bingoCardsInfoProvider,
            [NotNull] ICreateControllerCommand createControllerCommand,
            [NotNull] IBingoRoomLayoutView  bingoRoomLayout,
            [NotNull] IBingoSession bingoSession,
            [NotNull] BingoEventAggregator eventAggregator,
            [NotNull] IBingoCardsCommunicationService bingoCardsCommunicationService,
            [NotNull] IBingoCardsFactory bingoCardsFactory,
            [NotNull] IFreezeMonitorSettings freezeMonitorSettings,
            [NotNull] IFreezeMonitorFactory freezeMonitorFactory,
            [NotNull] Game game,
            [NotNull] IEventStream eventStream)
        : base(
            parameters,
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
            eventStream)
        {
        }

        /// <summary>
        /// Takes the size of the placeholder's bounding rectangle, so the cards are arranged within
        /// that area.
        /// </summary>
        protected override Size LayoutGroupSize => CardsLayoutPlaceholder.BoundingRect.Size();

        /// <summary>
        /// One card is centered; any other count, zero included, aligns to the leading edge.
        /// Example: Cards.Count 1 gives Center, 3 gives Leading.
        /// </summary>
        protected override SegmentAlignMode VerticalAlign => Cards.Count == 1
            ? SegmentAlignMode.Center
            : SegmentAlignMode.Leading;

        /// <summary>
        /// Same rule as VerticalAlign, so a single card is centered on both axes.
        /// </summary>
        protected override SegmentAlignMode HorizontalAlign => Cards.Count == 1
            ? SegmentAlignMode.Center
            : SegmentAlignMode.Leading;

        protected override Size GetCardPreferredSize([NotNull] BB.Bingo.RoomBasis.BingoCards.Card.ICardView view)
        {
            // Passes true when there is more than one card, letting each view return its
            // multi-card size; a single card asks with false.
            return view.GetCardSize(Cards.Count > 1);
        }

        protected override void SetCardsGroup([NotNull] LayoutGroupNode layoutGroupNode)
        {
            // Places the built cards group under the placeholder.
            CardsLayoutPlaceholder.AddChild(layoutGroupNode);
        }
    }
}
