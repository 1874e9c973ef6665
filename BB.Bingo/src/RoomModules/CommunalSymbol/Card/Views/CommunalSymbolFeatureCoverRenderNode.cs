/*
 * Draws the static feature cover for each card cell at the cell view's position. The cover is left
 * out while that cell's shift animation is in progress.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using Monosyne;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
    internal class CommunalSymbolFeatureCoverRenderNode : GridCoverRenderNodeBase
    {
        public CommunalSymbolFeatureCoverRenderNode(Game game, IReadOnlyCollection<ICardCell> cells) : base(game, cells)
        {
        }

        /// <summary>
        /// Unlike the daub cover, this node does not check visibility or daub state; only a running
        /// shift hides the static cover.
        /// </summary>
        protected override RenderNodeColorInfo GetCoverNode(ICardCell cell)
        {
            if (((ICommunalSymbolCardCellView)cell.View).IsCellShiftAnimationInProgress)
            {
                return null;
            }

            return cell.View.StaticModCover;
        }

        protected override Vector2D GetPosition(ICardCell cell, RenderNodeColorInfo colorInfo)
        {
            return cell.View.Position;
        }
    }
}
