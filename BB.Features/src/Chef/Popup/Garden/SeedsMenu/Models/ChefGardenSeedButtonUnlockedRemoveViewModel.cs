/*
 * Seed button model for a seed already planted in a spot. Its remove and remove-info actions
 * report the planted spot rather than the seed.
 */
using System;
using BB.Features.Chef.Popup.Garden.Models;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Models {
	internal class ChefGardenSeedButtonUnlockedRemoveViewModel : ChefGardenSeedButtonUnlockedViewModel {
		/// <summary>
		/// Both events start with an empty delegate, so Invoke works with no subscribers.
		/// </summary>
		public event Action<ChefGardenPlantedSpot> RemoveClicked = delegate { };
		public event Action<ChefGardenPlantedSpot> ShowInfoRemoveClicked = delegate { };

		private readonly ChefGardenPlantedSpot _spot;

		public ChefGardenSeedButtonUnlockedRemoveViewModel(ChefGardenPlantedSpot spot, string imagePath)
			: base(spot.Seed, imagePath, ChefGardenSeedButtonUnlockedViewModelType.Remove) {
			_spot = spot;
		}

		public void DoRemove() {
			RemoveClicked.Invoke(_spot);
		}

		public void DoShowInfoRemove() {
			ShowInfoRemoveClicked.Invoke(_spot);
		}
	}
}
