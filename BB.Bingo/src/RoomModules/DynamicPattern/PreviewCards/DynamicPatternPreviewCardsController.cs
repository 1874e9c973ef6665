/*
 * Builds the dynamic pattern preview cards shown on mobile layouts. CreatePreviewCardsAsync first
 * creates the shared switcher view, then the dynamic pattern preview views for the given cards. It
 * stops and disposes whatever exists if either step is cancelled or the controller has died in the
 * meantime. Otherwise the views are handed to the switcher, which is attached to the
 * "right_screen" node and positioned from the first card. RemovePreviewCards undoes those steps
 * and expects the creation to have completed.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using System.Threading.Tasks;
using BB.Assets;
using BB.Utils;
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;
using System.Linq;
using System;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views;

namespace BB.Bingo.RoomModules.DynamicPattern.PreviewCards
{
    internal class DynamicPatternPreviewCardsController : PreviewCardsControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IPreviewCardViewsFactory _previewCardViewsFactory;
        private readonly IDynamicPatternViewsFactory _dynamicPatternViewsFactory;
        private ContainerNode _boardPlaceholder;

        public DynamicPatternPreviewCardsController(BingoEventAggregator bingoEventAggregator
            , IPreviewCardsInfoProvider previewCardsInfoProvider
            , IBingoRoomLayoutView bingoRoomLayoutView
            , IPreviewCardViewsFactory previewCardViewsFactory
            , IDynamicPatternViewsFactory dynamicPatternViewsFactory
            , IBingoCardsInfoProvider bingoCardsInfoProvider)
            : base(bingoEventAggregator, previewCardsInfoProvider, bingoRoomLayoutView, bingoCardsInfoProvider)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _previewCardViewsFactory = previewCardViewsFactory;
            _dynamicPatternViewsFactory = dynamicPatternViewsFactory;
        }

        protected override async Task CreatePreviewCardsAsync(IReadOnlyList<IBingoCard> cards)
        {
            var previewCardsSwitcherOperation = await _previewCardViewsFactory.CreatePreviewCardsSwitcherViewAsync(StopToken);
            // DisposeIfCompleted frees a switcher that finished being created before the
            // cancellation or the controller's death was noticed.
            if (previewCardsSwitcherOperation.IsCancelled || IsControllerDead)
            {
                previewCardsSwitcherOperation.DisposeIfCompleted();
                return;
            }

            PreviewCardsSwitcher = previewCardsSwitcherOperation.Result;

            var viewsOperation = await _dynamicPatternViewsFactory.CreatePreviewCardViewsAsync(cards, StopToken);

            // The switcher is already assigned at this point, so it is disposed explicitly
            // together with any views that were created.
            if (viewsOperation.IsCancelled || IsControllerDead)
            {
                PreviewCardsSwitcher.Dispose();
                viewsOperation.DisposeIfCompleted();
                return;
            }

            PreviewCardViews = viewsOperation.Result;

            // Skip drops the first PreviewCardCount views; e.g. with 4 views and PreviewCardCount
            // 1, only views 2 to 4 are shown.
            PreviewCardsSwitcher.ShowPreviewCards(PreviewCardViews.Skip(PreviewCardsSwitcher.PreviewCardCount).ToArray());

            _boardPlaceholder = _bingoRoomLayoutView.GetNode<ContainerNode>("right_screen");
            _boardPlaceholder.AddChild(PreviewCardsSwitcher);

            // First() throws on an empty list, so at least one card must be passed in.
            PreviewCardsUtils.SetSwitcherPosition(cards.First(), PreviewCardsSwitcher.Content);
        }

        protected override void RemovePreviewCards()
        {
            PreviewCardsSwitcher.RemovePreviewCards();
            // The switcher releases the views first, then the controller disposes each view itself
            // before detaching the switcher.
            PreviewCardViews.ForEach(v => v.Dispose());
            _boardPlaceholder.RemoveChild(PreviewCardsSwitcher);
        }
    }
}
