/*
 * Seed button model for an available seed. The view calls DoPlant and DoShowInfo, which raise
 * events that subscribers handle. The two settable flags hold display state for the button.
 */
using System;
using BB.Features.Chef.Popup.Garden.Models;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Models {
	internal class ChefGardenSeedButtonUnlockedViewModel : ChefGardenSeedButtonViewModelBase {
		/// <summary>
		/// Both events start with an empty delegate, so Invoke needs no null check.
		/// </summary>
		public event Action<ChefGardenSeed> PlantClicked = delegate { }; 
		/// <summary>
		/// Passes this model rather than the seed, so handlers can read or set its display flags.
		/// </summary>
		public event Action<ChefGardenSeedButtonUnlockedViewModel> ShowInfoClicked = delegate { }; 

		public ChefGardenSeedButtonUnlockedViewModelType ModelType { get; }
		public bool IsShown { get; set; }
		public bool ShouldShowPlantTooltip { get; set; }

		public ChefGardenSeedButtonUnlockedViewModel(ChefGardenSeed seed, string imagePath, ChefGardenSeedButtonUnlockedViewModelType modelType)
			: base(seed, imagePath) {
			ModelType = modelType;
		}

		public void DoPlant() {
			PlantClicked.Invoke(Seed);
		}

		public void DoShowInfo() {
			ShowInfoClicked.Invoke(this);
		}
	}
}
