/*
 * Builds and tears down the Minions preview-card widget for a round. A switcher view is created
 * first and the per-card preview views second, both by awaiting factories with StopToken. After
 * each await, a cancelled result or a dead controller makes the method dispose whatever already
 * exists and return early. On success the views go to the switcher, which is attached under the
 * layout's "right_screen" node and positioned from the first card. RemovePreviewCards undoes these
 * steps using the fields set during creation.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.PreviewCard
{
    internal class MinionsPreviewCardsController : PreviewCardsControllerBase
    {
        #region Private fields

        private readonly IPreviewCardViewsFactory _previewCardViewsFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IMinionsViewsFactory _minionsViewsFactory;
        /// <summary>
        /// Assigned only at the end of a successful CreatePreviewCardsAsync and read again by
        /// RemovePreviewCards to detach the switcher.
        /// </summary>
        private ContainerNode _boardPlaceholder;

        #endregion

        #region Constructor

        public MinionsPreviewCardsController(BingoEventAggregator bingoEventAggregator, 
            IPreviewCardsInfoProvider previewCardsInfoProvider, 
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoCardsInfoProvider bingoCardsInfoProvider,
            IPreviewCardViewsFactory previewCardViewsFactory,
            IMinionsViewsFactory minionsViewsFactory)
            : base(bingoEventAggregator, previewCardsInfoProvider, bingoRoomLayoutView, bingoCardsInfoProvider)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _previewCardViewsFactory = previewCardViewsFactory;
            _minionsViewsFactory = minionsViewsFactory;
        }

        #endregion

        #region Overrides of PreviewCardsControllerBase

        protected override async Task CreatePreviewCardsAsync(IReadOnlyList<IBingoCard> cards)
        {
            var switcherOperation = await _previewCardViewsFactory.CreatePreviewCardsSwitcherViewAsync(StopToken);

            // The controller may have stopped during the await, so a result that did complete is
            // disposed rather than kept.
            if (switcherOperation.IsCancelled || IsControllerDead)
            {
                switcherOperation.DisposeIfCompleted();
                return;
            }

            PreviewCardsSwitcher = switcherOperation.Result;

            var viewsResult = await _minionsViewsFactory.CreatePreviewCardViewsAsync(cards, StopToken);
            // The switcher is already assigned at this point, so it is disposed together with any
            // completed views.
            if (viewsResult.IsCancelled || IsControllerDead)
            {
                PreviewCardsSwitcher.Dispose();
                viewsResult.DisposeIfCompleted();
                return;
            }

            PreviewCardViews = viewsResult.Result;

            // Skips the first PreviewCardCount views and passes the rest; with a count of 2 and 5
            // views, views 3 to 5 are shown.
            PreviewCardsSwitcher.ShowPreviewCards(PreviewCardViews.Skip(PreviewCardsSwitcher.PreviewCardCount).ToArray());
            _boardPlaceholder = _bingoRoomLayoutView.GetNode<ContainerNode>("right_screen");
            _boardPlaceholder.AddChild(PreviewCardsSwitcher);
            // First() throws on an empty list, so cards must hold at least one card.
            PreviewCardsUtils.SetSwitcherPosition(cards.First(), PreviewCardsSwitcher.Content);
        }

        /// <summary>
        /// Needs a completed CreatePreviewCardsAsync, since the switcher, views and placeholder are
        /// set only there; the switcher drops its cards before they are disposed, and is removed
        /// from the placeholder last with its children disposed.
        /// </summary>
        protected override void RemovePreviewCards()
        {
            PreviewCardsSwitcher.RemovePreviewCards();
            PreviewCardViews.ForEach(v => v.Dispose());
            _boardPlaceholder.RemoveChild(PreviewCardsSwitcher, ComponentRemoveMode.AndDisposeChildren);
        }

        #endregion
    }
}
