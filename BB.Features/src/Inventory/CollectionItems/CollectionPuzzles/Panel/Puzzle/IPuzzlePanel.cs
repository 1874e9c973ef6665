/*
 * Declares a puzzle panel that changes its puzzle asynchronously by tier number, looks up and
 * highlights pieces, applies collection item changes, and plays collect and completion effects.
 * IsCollectionItemFromCurrentPuzzle checks an item against the puzzle in place.
 * TryUpdatePuzzleItem takes a collection id and an amount and returns a bool. NewPuzzlePieceAdded
 * carries no arguments.
 */
using BB.Features.Models.Collections;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle
{
	public interface IPuzzlePanel : IDisposable
	{
		public event Action<int, int> PuzzlePieceClicked;
		public event Action NewPuzzlePieceAdded;

		public Task ChangePuzzleAsync(int tierNumber, CancellationToken token);

		public void UpdatePuzzleView();

		public bool TryGetPuzzlePieceByCollectionItemId(int collectionItemId, out ContainerNode puzzleNode);

		public void ShowPieceHighlightByCollectionId(int collectionId);

		public bool AreAllPuzzlePiecesShowed();

		public void UpdatePuzzleItem(CollectionItem item);

		public bool IsCollectionItemFromCurrentPuzzle(CollectionItem item);
		public bool TryUpdatePuzzleItem(int collectionId, long amount);

		public void ShowCollectAnimationById(int collectionItemId);
		public void ShowPuzzleCompleteBlink();

		public ContainerNode GetPuzzleViewContent();

		public Size GetPuzzlePieceSize();

		public CollectionProgress GetCollectionProgress();
	}
}
