/*
 * Bingo 90 preview card view that extends the shared preview card with per-cell background states
 * and dauber backgrounds, and exposes an XToGo placeholder node. Both arrays are indexed by cell
 * index and are filled once, in the constructor. The methods switch states, colors and text styles
 * on those cells; indexes outside the found nodes throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.Bingo90.Card;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views
{
    internal class Bingo90PreviewCardView : PreviewCardView, IBingo90PreviewCardView, IXToGoNotificationCardView
    {
        private readonly IControlComponentHolder[] _cardCellBackgroundStates;
        private readonly AbstractNode[] _bingoDauberBackgrounds;

        public Bingo90PreviewCardView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<AbstractNode, IPreviewCardCellComponent> previewCardCellViewComponentFactory) : base(rootNode, contentManager, previewCardCellViewComponentFactory)
        {
            // Cell index n maps to the item_bg_n node here, and below to the bg child of the
            // item_n node, which must be present to pass verification.
            _cardCellBackgroundStates = rootNode.FindByIndexFormat<IControlComponentHolder>("item_bg_{0}").ToArray();
            _bingoDauberBackgrounds = rootNode.FindByIndexFormat<AbstractNode>("item_{0}").SelectArray(x => x.FindByIdAndVerify<AbstractNode>("bg"));
            XToGoPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("xtg_ph");
        }

        public ContainerNode XToGoPlaceholder { get; }

        /// <summary>
        /// Only the Empty style selects the empty state; every other style falls back to default.
        /// </summary>
        public void ChangeCellBackgroundStyle(int cellIndex, Bingo90CellBackgroundStyle style) => _cardCellBackgroundStates[cellIndex].ToState(style == Bingo90CellBackgroundStyle.Empty ? "empty" : "default");

        /// <summary>
        /// Tints the cell's dauber background with the given color and switches the cell text to
        /// the bingo_daub style.
        /// </summary>
        public void ShowCellBingoText(int cellIndex, Color color)
        {
            _bingoDauberBackgrounds[cellIndex].TransformModel.Color = color;
            PreviewCardCell[cellIndex].ChangeTextStyle("bingo_daub");
        }

        /// <summary>
        /// Hidden cells get the blank background state and the blank_icon text style; cells that
        /// are not hidden are left as they are.
        /// </summary>
        public void SetupHiddenCells(IReadOnlyCollection<ICardCell> cardCells)
        {
            cardCells.Where(x => x.IsHidden).ForEach(x => _cardCellBackgroundStates[x.Index].ToState("blank"));
            cardCells.Where(x => x.IsHidden).ForEach(x => PreviewCardCell[x.Index].ChangeTextStyle("blank_icon"));
        }
    }
}
