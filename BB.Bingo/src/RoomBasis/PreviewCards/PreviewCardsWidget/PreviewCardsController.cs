/*
 * Default preview-cards controller. It creates the switcher view, then one view per bought card,
 * and mounts the switcher in the layout's "right_screen" node, positioned from the first card.
 * After each await it checks for cancellation or a dead controller and disposes what was already
 * built before returning. RemovePreviewCards reverses the mount and disposes the card views.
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
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget
{
    internal class PreviewCardsController: PreviewCardsControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayout;
        private readonly IPreviewCardViewsFactory _previewCardViewsFactory;
        
        private ContainerNode _boardPlaceholder;

        public PreviewCardsController(IBingoRoomLayoutView bingoRoomLayout,
            IPreviewCardViewsFactory previewCardViewsFactory,
            BingoEventAggregator bingoEventAggregator,
            IPreviewCardsInfoProvider previewCardsInfoProvider,
            IBingoCardsInfoProvider bingoCardsInfoProvider): base(bingoEventAggregator, previewCardsInfoProvider, bingoRoomLayout, bingoCardsInfoProvider)
        {
            _bingoRoomLayout = bingoRoomLayout;
            _previewCardViewsFactory = previewCardViewsFactory;
        }

        protected override async Task CreatePreviewCardsAsync(IReadOnlyList<IBingoCard> cards)
        {
            var preloadedSwitcher = await _previewCardViewsFactory.CreatePreviewCardsSwitcherViewAsync(StopToken);
            // Nothing is assigned yet, so only a completed switcher result needs disposing.
            if (preloadedSwitcher.IsCancelled || IsControllerDead)
            {
                preloadedSwitcher.DisposeIfCompleted();
                return;
            }
            
            PreviewCardsSwitcher = preloadedSwitcher.Result;
            
            var preloadedView = await _previewCardViewsFactory.CreatePreviewCardViewsAsync(cards, StopToken);
            if (preloadedView.IsCancelled || IsControllerDead)
            {
                // The switcher is already assigned here, so it is disposed along with any
                // completed card views.
                PreviewCardsSwitcher.Dispose();
                preloadedView.DisposeIfCompleted();
                return;
            }
            PreviewCardViews = preloadedView.Result;
            // Only views past the switcher's PreviewCardCount are handed to it: with a count of 2
            // and 5 views, the last 3 are shown.
            PreviewCardsSwitcher.ShowPreviewCards(PreviewCardViews.Skip(PreviewCardsSwitcher.PreviewCardCount).ToArray());
            
            _boardPlaceholder = _bingoRoomLayout.GetNode<ContainerNode>("right_screen");
            _boardPlaceholder.AddChild(PreviewCardsSwitcher);
            
            // First() throws on an empty list, so this path needs at least one card.
            PreviewCardsUtils.SetSwitcherPosition(cards.First(), PreviewCardsSwitcher.Content);
        }

        protected override void RemovePreviewCards()
        {
            PreviewCardsSwitcher.RemovePreviewCards();
            // The null check covers card views that were never assigned.
            PreviewCardViews?.ForEach(v => v.Dispose());
            _boardPlaceholder.RemoveChild(PreviewCardsSwitcher);
        }
    }
}
