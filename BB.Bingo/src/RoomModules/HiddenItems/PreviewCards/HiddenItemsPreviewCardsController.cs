/*
 * Shows the hidden-items preview cards. The controller first creates the switcher, then one
 * preview view per card. It hands the switcher the views that come after its own PreviewCardCount,
 * attaches it to the layout's "right_screen" node and positions it from the first card. After each
 * await it checks for cancellation or a dead controller and disposes whatever was already created
 * before leaving. RemovePreviewCards undoes the display: it clears the switcher, disposes every
 * preview view and detaches the switcher. It relies on fields that are set only by a completed
 * CreatePreviewCardsAsync.
 */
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
using BB.Bingo.RoomModules.HiddenItems.Common;
using BB.Bingo.RoomModules.HiddenItems.PreviewCards.Views;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HiddenItems.PreviewCards
{
    internal class HiddenItemsPreviewCardsController : PreviewCardsControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IPreviewCardViewsFactory _previewCardViewsFactory;
        private readonly IHiddenItemsViewsFactory _hiddenItemsViewsFactory;
        /// <summary>
        /// Set only when creation completes, and used to detach the switcher on removal.
        /// </summary>
        private ContainerNode _boardPlaceholder;

        public HiddenItemsPreviewCardsController(BingoEventAggregator bingoEventAggregator,
            IPreviewCardsInfoProvider previewCardsInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IPreviewCardViewsFactory previewCardViewsFactory,
            IHiddenItemsViewsFactory hiddenItemsViewsFactory,
            IBingoCardsInfoProvider bingoCardsInfoProvider)
            : base(bingoEventAggregator, previewCardsInfoProvider, bingoRoomLayoutView, bingoCardsInfoProvider)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _previewCardViewsFactory = previewCardViewsFactory;
            _hiddenItemsViewsFactory = hiddenItemsViewsFactory;
        }

        protected override async Task CreatePreviewCardsAsync(IReadOnlyList<IBingoCard> cards)
        {
            var switcherOperation = await _previewCardViewsFactory.CreatePreviewCardsSwitcherViewAsync(StopToken);
            // A switcher that finished loading just before the controller died is still disposed
            // here.
            if (switcherOperation.IsCancelled || IsControllerDead)
            {
                switcherOperation.DisposeIfCompleted();
                return;
            }

            PreviewCardsSwitcher = switcherOperation.Result;
            
            var previewCardViewsOperationResult = await 
                _hiddenItemsViewsFactory.CreatePreviewCardViewsAsync(cards, StopToken);
            
            // By now the switcher is already assigned, so it is disposed together with any views
            // that completed.
            if (previewCardViewsOperationResult.IsCancelled || IsControllerDead)
            {
                PreviewCardsSwitcher.Dispose();
                previewCardViewsOperationResult.DisposeIfCompleted();
                return;
            }
            
            PreviewCardViews = previewCardViewsOperationResult.Result;

            // Passes only the views past the first PreviewCardCount. With 4 views and a
            // PreviewCardCount of 1, the last three are shown.
            PreviewCardsSwitcher.ShowPreviewCards(PreviewCardViews.Skip(PreviewCardsSwitcher.PreviewCardCount)
                .ToArray());

            _boardPlaceholder = _bingoRoomLayoutView.GetNode<ContainerNode>("right_screen");
            _boardPlaceholder.AddChild(PreviewCardsSwitcher);
            
            // cards.First() throws on an empty list, so at least one card is required here.
            PreviewCardsUtils.SetSwitcherPosition(cards.First(), PreviewCardsSwitcher.Content);
        }

        protected override void RemovePreviewCards()
        {
            // The switcher is emptied before the views are disposed, and it is detached but not
            // disposed.
            PreviewCardsSwitcher.RemovePreviewCards();
           
            PreviewCardViews.ForEach(v => v.Dispose());
            
            _boardPlaceholder.RemoveChild(PreviewCardsSwitcher);
        }
    }
}
