/*
 * Chooses what to draw over each card cell in the daub layer. It hides the cover while the cell is
 * invisible or its shift animation is running. Otherwise a daubed cell shows its daub cover and an
 * undaubed cell shows its mod cover, drawn at the cell view's position.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using Monosyne;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
    internal class CommunalSymbolDaubCoverRenderNode : GridCoverRenderNodeBase
    {
        public CommunalSymbolDaubCoverRenderNode(Game game, IReadOnlyCollection<ICardCell> cells) : base(game, cells)
        {
        }

        /// <summary>
        /// Returning null leaves the cell uncovered. The cast assumes every cell view is an
        /// ICommunalSymbolCardCellView, and the checks run in order: visibility, then shift
        /// animation, then daub state.
        /// </summary>
        protected override RenderNodeColorInfo GetCoverNode(ICardCell cell)
        {
            if (!cell.View.Visible)
            {
                return null;
            }

            if (((ICommunalSymbolCardCellView) cell.View).IsCellShiftAnimationInProgress)
            {
                return null;
            }

            if (!cell.IsDaubed)
            {
                return cell.View.ModCoverNode;
            }

            return cell.View.DaubCoverNode;
        }

        protected override Vector2D GetPosition(ICardCell cell, RenderNodeColorInfo colorInfo)
        {
            return cell.View.Position;
        }
    }
}
