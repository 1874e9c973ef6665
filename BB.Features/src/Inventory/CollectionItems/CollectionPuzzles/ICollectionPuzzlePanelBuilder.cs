/*
 * Declares a fluent builder for a collection puzzle panel. The With calls set the puzzle, tier
 * slider, counter and default tier, and each returns the builder. BuildAsync then produces the
 * panel from either a city id or a city facade, taking a cancellation token.
 */
using BB.Features.City;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles
{
	public interface ICollectionPuzzlePanelBuilder
	{
		public ICollectionPuzzlePanelBuilder WithPuzzle(PuzzleContainerParameters parameters);
		/// <summary>
		/// Unless the caller says otherwise, the slider is clickable and Small.
		/// </summary>
		public ICollectionPuzzlePanelBuilder WithSlider(ContainerNode sliderContainer, bool isClickable = true, CollectionPuzzleSliderType sliderType = CollectionPuzzleSliderType.Small);
		public ICollectionPuzzlePanelBuilder WithCounter(ContainerNode counterContainer);
		public ICollectionPuzzlePanelBuilder WithDefaultTier(int tierNumber);

		public Task<ICollectionPuzzlePanel> BuildAsync(int cityId, CancellationToken token);
		public Task<ICollectionPuzzlePanel> BuildAsync(ICityFacade cityFacade, CancellationToken token);
	}
}
