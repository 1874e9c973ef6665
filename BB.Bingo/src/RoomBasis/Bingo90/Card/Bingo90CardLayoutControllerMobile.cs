/*
 * Lays out Bingo90 cards for the mobile room in a horizontal flow group sized for two cards per
 * row inside the base controller's placeholder. The group is the placeholder width less a
 * configured correction and one placeholder height per row, while the viewport stays one row tall.
 * Each card is preceded by its own spacing view, and the spacing view at a configured index is
 * turned into a big space.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bingo90.Card.Layout;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout.Layout;
using BB.Commands;
using BB.Features.FreezeMonitor;
using BB.Utils;
using Core;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using EventStream;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	internal class Bingo90CardLayoutControllerMobile : CardLayoutControllerMobileBase
	{
		private readonly IBingo90ViewsFactory _bingo90ViewsFactory;
		private readonly int _bigSpaceCardIndex;
		private readonly int _cardsLeftPadding;
		private readonly int _cardsPlaceholderWidthCorrection;

		public Bingo90CardLayoutControllerMobile(
			Parameters parameters,
			IBingoCardsInfoProvider bingoCardsInfoProvider,
			ICreateControllerCommand createControllerCommand,
			IBingoRoomLayoutView bingoRoomLayout,
			IBingoSession bingoSession,
			BingoEventAggregator eventAggregator,
			ScreenSettings screenSettings,
			IBingoCardsCommunicationService bingoCardsCommunicationService,
			IBingo90CardsFactory bingoCardsFactory,
			IBingo90ViewsFactory bingo90ViewsFactory,
			IBingo90InfoProvider bingo90InfoProvider,
			IFreezeMonitorSettings freezeMonitorSettings,
			IFreezeMonitorFactory freezeMonitorFactory,
			Monosyne.Game game,
			IScrollStatusService scrollStatusService,
			IEventStream eventStream)
			: base(parameters, bingoCardsInfoProvider, createControllerCommand, bingoRoomLayout, bingoSession, eventAggregator, screenSettings, bingoCardsCommunicationService, bingoCardsFactory, freezeMonitorSettings, freezeMonitorFactory, game, scrollStatusService, eventStream)
		{
			_bingo90ViewsFactory = bingo90ViewsFactory;
			// Config values are copied once here, so an existing controller keeps the values it
			// was built with.
			_bigSpaceCardIndex = bingo90InfoProvider.Config.BigSpaceCardIndex;
			_cardsLeftPadding = bingo90InfoProvider.Config.CardsLeftPadding;
			_cardsPlaceholderWidthCorrection = bingo90InfoProvider.Config.CardsRightOffset;
		}

		/// <summary>
		/// A single card is centred vertically. With two or more cards, the cards start at the
		/// beginning of the group, so further rows extend from there.
		/// </summary>
		protected override SegmentAlignMode VerticalAlign => Cards.Count == 1 ? SegmentAlignMode.Center : SegmentAlignMode.Begin;

		protected override SegmentAlignMode HorizontalAlign => SegmentAlignMode.Center;

		protected override Monosyne.Size LayoutGroupSize
		{
			get
			{
				Monosyne.Size size = CardsLayoutPlaceholder.BoundingRect.Size();
				// Rows are the card count divided by two, rounded up. For example, 3 cards give
				// ceil(1.5) = 2 rows, so a 400-high placeholder yields height 800, and 0 cards
				// give height 0.
				return new Monosyne.Size(size.Width - _cardsPlaceholderWidthCorrection, size.Height * (int) Math.Ceiling(Cards.Count * 1.0f / 2.0f)); // 2 cards in a row
			}
		}

		protected override Monosyne.Size GetViewPortSize()
		{
			Monosyne.Size size = CardsLayoutPlaceholder.BoundingRect.Size();
			// The viewport is one row tall, unlike LayoutGroupSize, so from three cards on the
			// group is taller than the viewport.
			return new Monosyne.Size(size.Width - _cardsPlaceholderWidthCorrection, size.Height);
		}

		protected override async Task<LayoutGroupNode> CreateCardsLayoutGroupAsync(IReadOnlyList<IBingoCard> cards)
		{
			HFlowLayoutGroupNode layoutGroupNode = new HFlowLayoutGroupNode(Canvas.Game);
			layoutGroupNode.LayoutGroup.VerticalAlign = VerticalAlign;
			layoutGroupNode.LayoutGroup.HorizontalAlign = HorizontalAlign;
			layoutGroupNode.BoundingRect = new Monosyne.Rectangle(LayoutGroupSize);
			layoutGroupNode.LayoutGroup.Padding = new Monosyne.Rectangle(_cardsLeftPadding, 0, 0, 0);

			OperationResult<IBingo90CardSpacingView[]> cardSpacingViewsOperationResult = await _bingo90ViewsFactory.CreateCardSpacingViewsAsync(cards.Count, StopToken);
			// On cancellation, or once the controller is dead, nothing is attached. The spacing
			// views are disposed if they were created, the group node is disposed, and that node
			// is still returned.
			if (cardSpacingViewsOperationResult.IsCancelled || IsControllerDead)
			{
				cardSpacingViewsOperationResult.DisposeIfCompleted();
				layoutGroupNode.Dispose();
				return layoutGroupNode;
			}

			IBingo90CardSpacingView[] cardSpacingViews = cardSpacingViewsOperationResult.Result;
			// The big-space index is applied only when it falls inside the array. With index 2,
			// three cards give the third spacing view a big space, while two cards leave every
			// spacing view unchanged.
			if (_bigSpaceCardIndex < cardSpacingViews.Length)
			{
				cardSpacingViews[_bigSpaceCardIndex].ToBigSpace();
			}

			for (int i = 0; i < cards.Count; i++)
			{
				IBingo90CardSpacingView cardSpacingView = cardSpacingViews[i];
				Bingo90SpacingLayoutElement spacingLayoutElement = new Bingo90SpacingLayoutElement(cardSpacingView.SpacingSize);
				Bingo90SpacingLayoutElementNode spacingLayoutElementNode = new Bingo90SpacingLayoutElementNode(Canvas.Game, spacingLayoutElement);
				spacingLayoutElementNode.AddChild(cardSpacingView);
				layoutGroupNode.AddLayoutElementAsChild(spacingLayoutElementNode);

				IBingoCard card = cards[i];
				CardLayoutElement layoutElement = new CardLayoutElement(card, GetCardPreferredSize(card.View));
				CardLayoutElementNode node = new CardLayoutElementNode(Canvas.Game, layoutElement);
				node.AddChild(card.View.Content);
				layoutGroupNode.AddLayoutElementAsChild(node);
			}

			return layoutGroupNode;
		}
	}
}
