/*
 * Declares a disposable puzzle component tied to one ITier. It finds view models and piece nodes
 * by id through Try methods with out parameters, and refreshes its view with or without a preview.
 * It also plays highlight, collect and completion-blink effects, and reports progress, piece size
 * and whether all pieces are collected or shown. InitializeAsync yields a bool, and ItemClicked
 * carries two ints.
 */
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Component
{
	public interface IPuzzleComponent : IDisposable
	{
		public event Action<int, int> ItemClicked;

		public ITier Tier { get; }

		public bool TryGetViewModelByItemId(int id, out CollectionItemViewModel viewModel);

		public bool TryGetPuzzlePieceByCollectionItemId(int collectionItemId, out ContainerNode puzzleNode);

		public void UpdatePuzzleView(bool needShowPreview);

		public void ShowPieceHighlightById(int id);
		public void ShowCollectAnimationById(int id);

		public void RemoveFromParentSafe();
		public void ShowPuzzleCompleteBlink();

		public CollectionProgress GetCollectionProgress();

		public ContainerNode GetViewContent();

		public Size GetPuzzlePieceSize();

		public Task<bool> InitializeAsync(CancellationToken token);

		public bool AreAllPuzzlePiecesCollected();

		public bool AreAllPuzzlePiecesShowed();
	}
}
