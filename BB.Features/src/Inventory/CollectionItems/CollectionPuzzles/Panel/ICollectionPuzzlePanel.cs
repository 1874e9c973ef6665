/*
 * Declares the assembled collection puzzle panel. It offers an async load, lookup and reveal of
 * pieces by collection id, and refreshes of a single item or the whole panel. It also switches
 * tiers and reports the opened tier, the piece size and the view content. OnCityTierChanged
 * carries an int, PuzzlePieceClicked carries two ints, and the panel is disposable.
 */
using BB.Features.Models.Collections;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel
{
	public interface ICollectionPuzzlePanel : IDisposable
	{
		public event Action<int> OnCityTierChanged;
		public event Action<int, int> PuzzlePieceClicked;

		public Task LoadAsync(CancellationToken token);

		public bool TryGetPuzzlePieceByCollectionId(int collectionId, out ContainerNode puzzleNode);

		public Task ShowPuzzlePieceByCollectionIdAsync(int collectionId, long amount);

		public Task UpdatePuzzleItemAsync(CollectionItem item);
		public Task RefreshPanelAsync();

		public int GetOpenedTierNumber();

		public bool IsAllPuzzlePiecesShowed();

		public void SwitchToTier(int tierNumber);

		public void ShowPieceHighlightByCollectionId(int collectionId);
		public void ShowPuzzleCompleteBlink();
		public ContainerNode GetPuzzleViewContent();
		public Size GetPuzzlePieceSize();
	}
}
