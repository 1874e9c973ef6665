/*
 * Builds and tears down the Bingo 90 preview cards on the "right_screen" node of the room layout.
 * CreatePreviewCardsAsync loads a switcher view and then one preview view per card through the
 * views factory. It stops and disposes partial results if the stop token fires or the controller
 * dies. It then attaches the switcher and subscribes to each card cell's text and background
 * events. RemovePreviewCards undoes those subscriptions, clears the switcher and disposes the
 * views. Cell events and good-bingo results go to the preview view whose list index equals the
 * card id.
 */
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bingo90.Card;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Utils;
using BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomBasis.Bingo90.PreviewCards
{
    internal class Bingo90PreviewCardsController : PreviewCardsControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayout;
        private readonly IBingo90ViewsFactory _bingo90ViewsFactory;
        
        /// <summary>
        /// Layout node the switcher is added to, kept so RemovePreviewCards can detach it from the
        /// same node.
        /// </summary>
        private Monosyne.Scene.V3.ContainerNode _boardPlaceholder;
        /// <summary>
        /// Cards whose cells were subscribed to, kept so the same cells can be unsubscribed later.
        /// </summary>
        private IReadOnlyList<IBingoCard> _cards;

        public Bingo90PreviewCardsController(
            IBingoRoomLayoutView bingoRoomLayout,
            IBingo90ViewsFactory bingo90ViewsFactory,
            BingoEventAggregator bingoEventAggregator,
            IPreviewCardsInfoProvider previewCardsInfoProvider,
            IBingoCardsInfoProvider bingoCardsInfoProvider
            ) : base(
            bingoEventAggregator,
            previewCardsInfoProvider,
            bingoRoomLayout,
            bingoCardsInfoProvider
            )
        {
            _bingoRoomLayout = bingoRoomLayout;
            _bingo90ViewsFactory = bingo90ViewsFactory;
        }

        protected override async Task CreatePreviewCardsAsync(IReadOnlyList<IBingoCard> cards)
        {
            var switcherViewResult = await _bingo90ViewsFactory.CreatePreviewCardsSwitcherViewAsync(StopToken);

            // A cancelled or late result is dropped, and DisposeIfCompleted frees a view that did
            // finish loading.
            if (switcherViewResult.IsCancelled || IsControllerDead)
            {
                switcherViewResult.DisposeIfCompleted();
                return;
            }

            PreviewCardsSwitcher = switcherViewResult.Result;

            var cardViewsResult = await _bingo90ViewsFactory.CreatePreviewCardViewsAsync(cards, StopToken);

            if (cardViewsResult.IsCancelled || IsControllerDead)
            {
                // The switcher was already created in the first step, so it is disposed here as
                // well.
                PreviewCardsSwitcher.Dispose();
                cardViewsResult.DisposeIfCompleted();
                return;
            }

            PreviewCardViews = cardViewsResult.Result;

            // The switcher receives only the views after the first PreviewCardCount entries; with
            // 4 views and a count of 1, views 1 to 3 are passed.
            PreviewCardsSwitcher.ShowPreviewCards(PreviewCardViews.Skip(PreviewCardsSwitcher.PreviewCardCount).ToArray());
            
            PreviewCardViews.ForEach(x => x.ShadowCardWasSet += OnShadowCardWasSet);
            
            _boardPlaceholder = _bingoRoomLayout.GetNode<Monosyne.Scene.V3.ContainerNode>("right_screen");
            _boardPlaceholder.AddChild(PreviewCardsSwitcher);
            _cards = cards;

            foreach (var card in cards)
            {
                // Every cell is cast to IBingo90CardCell; a cell of another type throws
                // InvalidCastException here.
                card.Cells.Select(cell => (IBingo90CardCell)cell).ForEach(cell =>
                {
                    cell.ChangeCellTextToBingoRequested += OnBingoCellTextRequested;
                    cell.CellBackgroundChanged += OnCellBackgroundChanged;
                });
            }
        }

        private void OnShadowCardWasSet()
        {
            ((IBingo90PreviewCardsSwitcherView) PreviewCardsSwitcher).ShowShadowCardAnimation();
        }
        
        protected override void RemovePreviewCards()
        {
            // Null means creation never reached the card views step, so there is nothing to
            // unsubscribe or dispose. Once it is set, _cards and _boardPlaceholder were set in the
            // same run without an await in between.
            if (PreviewCardViews == null)
            {
                return;
            }
            PreviewCardViews.ForEach(x => x.ShadowCardWasSet -= OnShadowCardWasSet);
            
            foreach (var card in _cards)
            {
                card.Cells.Select(cell => (IBingo90CardCell)cell).ForEach(cell =>
                {
                    cell.ChangeCellTextToBingoRequested -= OnBingoCellTextRequested;
                    cell.CellBackgroundChanged -= OnCellBackgroundChanged;
                });
            }

            PreviewCardsSwitcher.RemovePreviewCards();
            
            PreviewCardViews.ForEach(v => v.Dispose());
            _boardPlaceholder.RemoveChild(PreviewCardsSwitcher);
        }

        protected override void ShowGoodBingo(BingoCallResultDataModel dataModel)
        {
            // Only cards that are no longer playable get the good-bingo display; cardId is used
            // directly as the index into PreviewCardViews.
            if (!dataModel.isCardPlayable)
            {
                PreviewCardViews[dataModel.cardId].ShowGoodBingo();
            }
        }

        /// <summary>
        /// Uses CardId as the list index of the preview view and Index as the cell position within
        /// it.
        /// </summary>
        private void OnBingoCellTextRequested(IBingo90CardCell cell, Monosyne.Color color)
        {
            ((IBingo90PreviewCardView)PreviewCardViews[cell.CardId]).ShowCellBingoText(cell.Index, color);
        }

        private void OnCellBackgroundChanged(IBingo90CardCell cell, Bingo90CellBackgroundStyle backgroundStyle)
        {
            ((IBingo90PreviewCardView)PreviewCardViews[cell.CardId]).ChangeCellBackgroundStyle(cell.Index, backgroundStyle);
        }
    }
}
