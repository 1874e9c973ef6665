/*
 * Declares the puzzle view, whose ById calls each act on one piece id. They show or hide the piece
 * (optionally with a preview), its amount, a gift box, a highlight, a collect animation and a
 * hard-to-get mark. PieceClicked passes an id, GetPieceById returns the piece's node, and
 * ShowCompleteBlink acts on the whole puzzle.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views
{
	public interface ICollectionPuzzleView : IContentView, IDisposableOwner, IDisposable
	{
		public event Action<int> PieceClicked;

		public Size GetPieceSize();
		public ContainerNode GetPieceById(int id);

		public void ShowPieceById(int id);

		public void ShowCollectAnimationById(int id);

		public void ShowHardToGetById(int id);

		public void SetPieceAmountById(int id, long amount);
		public void ShowPieceAmountById(int id);
		public void ShowGiftBoxById(int id);
		public void HideGiftBoxById(int id);

		public void HidePieceById(int id);
		public void HidePieceWithPreviewById(int id);
		public void HidePieceAmountById(int id);

		public void ShowCompleteBlink();

		public void ShowPieceHighlightById(int id);
		public void HidePieceHighlightById(int id);
	}
}
