/*
 * Draws daub covers for a preview card. Each cell's daub cover is scaled to the preview view's
 * dauber size and placed at the matching preview cell position, with no visibility or daubed
 * check.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.Common.Nodes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes
{
	internal class PreviewCardDaubCoverRenderNode : GridCoverRenderNodeBase
	{
		private readonly IPreviewCardView _previewCardView;
		public PreviewCardDaubCoverRenderNode(
			Monosyne.Game game,
			IReadOnlyCollection<ICardCell> cells,
			IPreviewCardView previewCardView)
			: base(game, cells)
		{
			_previewCardView = previewCardView;
		}

		protected override RenderNodeColorInfo GetCoverNode(ICardCell cell)
		{
			cell.View.DaubCoverNode?.Node.Scale(
				_previewCardView.DauberSize,
				StretchMode.WorldSpace,
				StretchDirection.Down);

			return cell.View.DaubCoverNode;
		}

		protected override Vector2D GetPosition(ICardCell cell, RenderNodeColorInfo coverNode)
		{
			// Looks up the preview cell by the card cell's Index, so PreviewCardCell must have an
			// entry for every index in the cells collection.
			return _previewCardView.PreviewCardCell[cell.Index].Position;
		}
	}
}
