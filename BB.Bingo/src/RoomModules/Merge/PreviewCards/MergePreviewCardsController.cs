/*
 * Builds and tears down the merge room's preview-card switcher. CreatePreviewCardsAsync loads the
 * switcher view first and then the card views, both with StopToken. After each await it drops out
 * and disposes what exists if the load was cancelled or the controller has died. It then mounts
 * the switcher under the layout's "right_screen" node. RemovePreviewCards undoes that mounting and
 * relies on the switcher, the card views and the placeholder that creation stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.Merge.Common;
using BB.Bingo.RoomModules.Merge.PreviewCards.Views;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Merge.PreviewCards
{
    internal class MergePreviewCardsController : PreviewCardsControllerBase
    {
        private readonly IBingoRoomLayoutView                _bingoRoomLayoutView;
        private readonly IPreviewCardViewsFactory  _previewCardViewsFactory;
        private readonly IMergeViewsFactory        _mergeViewsFactory;
        
        /// <summary>
        /// Kept so that RemovePreviewCards detaches the switcher from the same node it was added
        /// to.
        /// </summary>
        private ContainerNode _boardPlaceholder;

        public MergePreviewCardsController(
            BingoEventAggregator bingoEventAggregator,
            IPreviewCardsInfoProvider previewCardsInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoCardsInfoProvider bingoCardsInfoProvider,
            IPreviewCardViewsFactory previewCardViewsFactory,
            IMergeViewsFactory mergeViewsFactory
        ) : base(bingoEventAggregator, previewCardsInfoProvider, bingoRoomLayoutView, bingoCardsInfoProvider)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _previewCardViewsFactory = previewCardViewsFactory;

            _mergeViewsFactory = mergeViewsFactory;
        }
        
        protected override async Task CreatePreviewCardsAsync(
            IReadOnlyList<IBingoCard> cards
        )
        {
            var createPreviewCardsSwitcherOperation =
                await _previewCardViewsFactory.CreatePreviewCardsSwitcherViewAsync(StopToken);

            // Only the switcher exists at this point, so disposing its operation is the whole
            // cleanup.
            if (createPreviewCardsSwitcherOperation.IsCancelled || IsControllerDead)
            {
                createPreviewCardsSwitcherOperation.DisposeIfCompleted();
                return;
            }

            // Instantiate preview cards
            var createPreviewCardsOperation = await _mergeViewsFactory.CreatePreviewCardViewsAsync(cards, StopToken);
            // The switcher loaded successfully, so its Result is disposed here along with any
            // completed card views.
            if (createPreviewCardsOperation.IsCancelled || IsControllerDead)
            {
                createPreviewCardsSwitcherOperation.Result.Dispose();
                createPreviewCardsOperation.DisposeIfCompleted();
                return;
            }

            // Create preview cards switcher and add preview cards to it
            PreviewCardsSwitcher = createPreviewCardsSwitcherOperation.Result;
            PreviewCardViews = createPreviewCardsOperation.Result;
            // Only the views past the switcher's PreviewCardCount are passed on. For example, with
            // 5 views and a count of 2, the last 3 are shown.
            PreviewCardsSwitcher.ShowPreviewCards(
                PreviewCardViews.Skip(PreviewCardsSwitcher.PreviewCardCount).ToArray()
            );

            //Place preview_cards_switcher
            _boardPlaceholder = _bingoRoomLayoutView.GetNode<ContainerNode>("right_screen");
            _boardPlaceholder.AddChild(PreviewCardsSwitcher);
            
            // First throws on an empty list, so cards must hold at least one card.
            PreviewCardsUtils.SetSwitcherPosition(cards.First(), PreviewCardsSwitcher.Content);
        }

        /// <summary>
        /// Reverses creation: empties the switcher, disposes every card view, then detaches the
        /// switcher from the stored placeholder.
        /// </summary>
        protected override void RemovePreviewCards()
        {
            //Return preview_cards_switcher
            PreviewCardsSwitcher.RemovePreviewCards();
            PreviewCardViews.ForEach(v => v.Dispose());
            _boardPlaceholder.RemoveChild(PreviewCardsSwitcher);
        }
    }
}
