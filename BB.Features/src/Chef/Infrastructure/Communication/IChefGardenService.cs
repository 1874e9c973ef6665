/*
 * Declares the garden service, whose methods all take a controller and a cancellation token. Apart
 * from GetGardenAsync, which returns the garden model, the operation methods return a bare Task.
 * Outcomes such as watering results, planted spots, removed seeds or collected ingredients are
 * therefore exposed only through the events. Listeners must subscribe before calling to see them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Garden.Models;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefGardenService
	{
		event Action<ChefGardenWateringResult> Watered;

		event Action WateringFailed;

		event Action<ChefGardenWatering> WateringStateChanged;

		event Action<ChefGardenPlantedSpot> SeedPlanted;

		/// <summary>
		/// Planting has both a single-spot event and an array event, alongside a separate failure
		/// event without arguments.
		/// </summary>
		event Action<ChefGardenPlantedSpot[]> SeedsPlanted;

		event Action SeedPlantingFailed;

		event Action<ChefGardenEmptySpot> SeedRemoved;

		/// <summary>
		/// Collecting one spot yields the now-empty spot, while collecting all yields a sequence of
		/// general spots.
		/// </summary>
		event Action<ChefGardenEmptySpot> IngredientCollected;

		event Action<IEnumerable<ChefGardenSpot>> AllIngredientsCollected;

		Task<IOperationResult<ChefGarden>> GetGardenAsync(ControllerBase controller, IViewContext viewContext,
			CancellationToken token);

		Task UpdateGardenWateringStateAsync(ControllerBase controller, CancellationToken token);

		Task PlantSeedsAsync(ControllerBase controller, IReadOnlyList<ChefGardenEmptySpot> spots,
			ChefGardenSeed seed, bool isViaInfoPopup, bool isSelectAll, CancellationToken token);

		Task WaterAsync(ControllerBase controller, CancellationToken token);

		Task RemoveSeedAsync(ControllerBase controller, ChefGardenPlantedSpot spot, CancellationToken token);

		Task CollectIngredientAsync(ControllerBase controller, ChefGardenReadySpot spot, bool isCollectAllAvailable,
			CancellationToken token);

		Task CollectAllIngredientsAsync(ControllerBase controller, CancellationToken token);

		Task RequestAutoWateringResultAsync(ControllerBase controller, CancellationToken token);
	}
}
