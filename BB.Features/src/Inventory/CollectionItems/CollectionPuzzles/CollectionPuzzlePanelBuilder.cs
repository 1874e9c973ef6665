/*
 * Collects puzzle panel settings through chained With calls into one parameters object. BuildAsync
 * then passes that object to the injected factory and awaits the new panel's LoadAsync before
 * returning it, so callers always receive a loaded panel. The same parameters object is kept for
 * the builder's whole lifetime, so values set for one build carry over to later builds unless they
 * are overwritten.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.City;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles {
	public class CollectionPuzzlePanelBuilder : ICollectionPuzzlePanelBuilder
	{
		private readonly Func<CollectionPuzzlePanelParameters, ICollectionPuzzlePanel> _componentFactory;
		
		/// <summary>
		/// Created once in the constructor, then changed by every With call and by BuildAsync, and
		/// never reset.
		/// </summary>
		private readonly CollectionPuzzlePanelParameters _parameters;

		public CollectionPuzzlePanelBuilder(Func<CollectionPuzzlePanelParameters,ICollectionPuzzlePanel> componentFactory) {
			_componentFactory = componentFactory;
			_parameters = new CollectionPuzzlePanelParameters();
		}

		public ICollectionPuzzlePanelBuilder WithPuzzle(PuzzleContainerParameters parameters) {
			_parameters.PuzzleParameters = parameters;
			return this;
		}

		/// <summary>
		/// isClickable is stored as ClickableTiers. With no extra arguments, the slider is
		/// clickable and uses the Small type.
		/// </summary>
		public ICollectionPuzzlePanelBuilder WithSlider(ContainerNode sliderContainer, bool isClickable = true, CollectionPuzzleSliderType sliderType = CollectionPuzzleSliderType.Small) {
			_parameters.SliderContainer = sliderContainer;
			_parameters.ClickableTiers = isClickable;
			_parameters.SliderType = sliderType;
			return this;
		}

		public ICollectionPuzzlePanelBuilder WithCounter(ContainerNode counterContainer) {
			_parameters.CounterContainer = counterContainer;
			return this;
		}

		public ICollectionPuzzlePanelBuilder WithDefaultTier(int tierNumber) {
			_parameters.DefaultTierNumber = tierNumber;
			return this;
		}

		public async Task<ICollectionPuzzlePanel> BuildAsync(int cityId, CancellationToken token) {
			_parameters.CityId = cityId;
			var component = _componentFactory(_parameters);
			
			await component.LoadAsync(token);
			return component;
		}

		/// <summary>
		/// Unlike the city-id overload, this one also stores the facade and takes CityId from its
		/// City, so the panel receives both.
		/// </summary>
		public async Task<ICollectionPuzzlePanel> BuildAsync(ICityFacade cityFacade, CancellationToken token) {
			_parameters.CityFacade = cityFacade;
			_parameters.CityId = cityFacade.City.Id;
			var component = _componentFactory(_parameters);
			
			await component.LoadAsync(token);
			return component;
		}
	}
}
