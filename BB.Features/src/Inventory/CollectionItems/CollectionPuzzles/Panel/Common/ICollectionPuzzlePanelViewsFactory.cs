/*
 * Declares async creation of the puzzle panel's three views: the puzzle from its parameters, the
 * tier slider from a default button number and a slider type, and the counter from a collection
 * progress. Each call takes a cancellation token, and each result comes wrapped in an
 * OperationResult.
 */
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle.Views;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Models.Collections;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common
{
	public interface ICollectionPuzzlePanelViewsFactory
	{
		public Task<OperationResult<ICollectionPuzzleView>> CreatePuzzleAsync(CreateCollectionPuzzleParameters parameters, CancellationToken token);
		public Task<OperationResult<ICollectionPuzzleSliderView>> CreatePuzzleSliderAsync(int defaultButtonNumber, CollectionPuzzleSliderType sliderType, CancellationToken token);
		public Task<OperationResult<ICollectionPuzzleCounterView>> CreatePuzzleCounterAsync(CollectionProgress progress, CancellationToken token);
	}
}
