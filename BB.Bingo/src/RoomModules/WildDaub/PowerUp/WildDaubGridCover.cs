/*
 * Covers one bingo card while wild daub runs. SetCard picks the undaubed instant-win cells, draws
 * a fade template over each of them through a single reference render node in the card's
 * over-number placeholder, and disables those cells. Deactivate removes that node, re-enables the
 * same cells and unhides the bingo button when the card view supports one. SetCard must run before
 * Deactivate, which uses the card, cells and render node that SetCard stores.
 */
using System.Linq;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.WildDaub.PowerUp.View;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
    internal class WildDaubGridCover
    {
        private readonly IUiFactory _uiFactory;
        private ICardCell[] _fadedCells;
        private IBingoCard _card;
        private ReferenceRenderNode _referenceRenderNode;

        public WildDaubGridCover(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public void SetCard(IBingoCard card)
        {
            // The set of faded cells is fixed at this call; cells that change state later are not
            // re-evaluated.
            _fadedCells = card.Cells.Where(IsCellShouldBeFaded).ToArray();
            AddFadeToCells(_fadedCells, card.View.OverNumPlaceholder);
            DeactivateCells(_fadedCells);
            _card = card;
        }

        public void Deactivate()
        {
            RemoveFadeFromCells();
            ActivateCells();
            if (_card.View.IsBingoButtonSupported) {
                _card.View.BingoButtonView.SetButtonHidden(false);
            }
        }

        private static void DeactivateCells(ICardCell[] cells) {
            cells.ForEach(c => c.View.Enabled = false);
        }

        private static bool IsCellShouldBeFaded(ICardCell cell) => cell.WithActiveMode(Room.Common.Mods.BingoModifiers.InstantWin) && !cell.IsDaubed;

        private void AddFadeToCells(ICardCell[] cells, ContainerNode placeholder)
        {
            var fadeTemplate = _uiFactory.Create<IFadeTemplateView>();
            // A single template view is shared by all faded cells. The render node takes ownership
            // of it, and each info draws the template's content at one cell's position.
            _referenceRenderNode = new ReferenceRenderNode(((IContentView)fadeTemplate).Content.Game);
            _referenceRenderNode.AddOwnership(fadeTemplate);
            placeholder.AddChild(_referenceRenderNode);

            foreach (var cell in cells) {
                // The position is read through a lambda on every draw, so each fade follows its
                // cell's current position.
                _referenceRenderNode.Infos.Add(new DynamicRenderNodePositionInfo(fadeTemplate.Content, () => cell.View.Position, fadeTemplate.ResourceTag));
            }
        }

        private void RemoveFadeFromCells()
        {
            // The infos are cleared before the node is detached from the same placeholder it was
            // added to.
            _referenceRenderNode.Clear();
            _card.View.OverNumPlaceholder.RemoveChild(_referenceRenderNode);
        }

        private void ActivateCells() {
            _fadedCells.ForEach(c => c.View.Enabled = true);
        }
    }
}
