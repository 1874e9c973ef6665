/*
 * Decides which garden tutorial hints to show by combining a tutorial state with checks on the
 * garden's first spot. The state is first copied from the garden given to Initialize, then
 * replaced each time the aggregator publishes a tutorial state update. The subscription is made in
 * the constructor and removed in Dispose. Call Initialize before reading properties that reach the
 * garden, since they dereference the stored garden.
 */
using System;

using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;

namespace BB.Features.Chef.Popup.Garden.Tutorial
{
	internal class ChefGardenTutorialDataProvider : IChefGardenTutorialDataProvider, IDisposable
	{
		/// <summary>
		/// Position passed to TryGetPlantedSpotByPosition; the emptiness and collect checks index
		/// Spots[0] instead.
		/// </summary>
		private const int SpotPosition = 1;

		private readonly ChefEventAggregator _eventAggregator;

		private ChefGarden _garden;

		public ChefGardenTutorialDataProvider(ChefEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
			_eventAggregator.GardenTutorialStateUpdated.Subscribe(OnTutorialStateUpdated);
		}

		public ChefGardenTutorialState TutorialState { get; private set; }

		/// <summary>
		/// Needs manual watering without auto-watering, and a planted spot with water amount 0; the
		/// second tooltip below is the same check with water above 0.
		/// </summary>
		public bool ShouldShowFirstWateringTooltip => TutorialState == ChefGardenTutorialState.CollectIngredient && _garden.IsWateringAvailable && !_garden.IsAutoWateringAvailable &&
													  _garden.Field.TryGetPlantedSpotByPosition(SpotPosition, out var spot) && !IsSpotWatered(spot);

		public bool ShouldShowSecondWateringTooltip => TutorialState == ChefGardenTutorialState.CollectIngredient && _garden.IsWateringAvailable && !_garden.IsAutoWateringAvailable &&
													   _garden.Field.TryGetPlantedSpotByPosition(SpotPosition, out var spot) && IsSpotWatered(spot);

		/// <summary>
		/// Shown once the spot has exactly one unit of water; the auto-watering variant below
		/// differs only in whether auto-watering is enabled.
		/// </summary>
		public bool ShouldShowWateringExplanationTooltip => TutorialState == ChefGardenTutorialState.CollectIngredient && _garden.Field.TryGetPlantedSpotByPosition(SpotPosition, out var spot) && IsSpotWateredOnce(spot) && !_garden.Watering.IsAutoWateringEnabled;

		public bool ShouldShowAutoWateringExplanationTooltip => TutorialState == ChefGardenTutorialState.CollectIngredient && _garden.Field.TryGetPlantedSpotByPosition(SpotPosition, out var spot) && IsSpotWateredOnce(spot) && _garden.Watering.IsAutoWateringEnabled;

		public bool ShouldShowFirstPlantTooltip => TutorialState == ChefGardenTutorialState.CollectIngredient && IsSpotEmpty();

		public bool ShouldShowPlantAgainTooltip => TutorialState == ChefGardenTutorialState.PlantAgain && IsSpotEmpty();

		public bool ShouldShowIngredientReadyTooltip => TutorialState == ChefGardenTutorialState.CollectIngredient && _garden.Field.CanCollectFromSpot(_garden.Field.Spots[0].Id);

		/// <summary>
		/// True outside CollectIngredient, and inside it once the first spot is no longer
		/// plantable.
		/// </summary>
		public bool ShouldShowAutoWateringRulesOnStart => TutorialState != ChefGardenTutorialState.CollectIngredient || !IsSpotEmpty();

		/// <summary>
		/// Stays false after the caller sets AutoWateringRulesAfterPlantShown, so the rules show
		/// once per provider.
		/// </summary>
		public bool ShouldShowAutoWateringRulesAfterPlant => TutorialState == ChefGardenTutorialState.CollectIngredient && _garden.Watering.IsAutoWateringEnabled && _garden.Rules.ShouldShowAutomaticWateringRules && !AutoWateringRulesAfterPlantShown;

		/// <summary>
		/// The panel stays hidden only during CollectIngredient while the first spot is empty and
		/// the impression is not active.
		/// </summary>
		public bool ShouldShowBoostsPanel => TutorialState != ChefGardenTutorialState.CollectIngredient || _garden.IsImpressionActive("boostAreaShownOnTutorial") || !IsSpotEmpty();

		public bool ShouldShowSeedsMenuTooltip => TutorialState != ChefGardenTutorialState.None && IsSpotEmpty();

		public bool ShouldUpdateBoostAreaOnPlant => TutorialState == ChefGardenTutorialState.CollectIngredient && _garden.Watering.IsAutoWateringEnabled;

		public bool AutoWateringRulesAfterPlantShown { get; set; }

		public void Initialize(ChefGarden garden)
		{
			_garden = garden;
			TutorialState = garden.TutorialState;
		}

		public void Dispose()
		{
			_eventAggregator.GardenTutorialStateUpdated.Unsubscribe(OnTutorialStateUpdated);
		}

		private void OnTutorialStateUpdated(ChefGardenTutorialState state)
		{
			TutorialState = state;
		}

		private static bool IsSpotWatered(ChefGardenPlantedSpot spot)
		{
			return spot.WaterAmount > 0;
		}

		private static bool IsSpotWateredOnce(ChefGardenPlantedSpot spot)
		{
			// Exact match: a water amount of 2 returns false, so the explanation tooltips stop
			// after the second watering.
			return spot.WaterAmount == 1;
		}

		private bool IsSpotEmpty()
		{
			// An empty spot here means one the field still allows planting on.
			var spotId = _garden.Field.Spots[0].Id;

			return _garden.Field.CanPlantOnSpot(spotId);
		}
	}
}
