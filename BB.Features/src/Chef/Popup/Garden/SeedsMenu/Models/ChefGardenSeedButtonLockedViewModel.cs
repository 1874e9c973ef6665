/*
 * Seed button model for a seed that cannot be used yet. It carries only the seed and its image and
 * offers no actions.
 */
using BB.Features.Chef.Popup.Garden.Models;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Models {
	internal class ChefGardenSeedButtonLockedViewModel : ChefGardenSeedButtonViewModelBase {
		public ChefGardenSeedButtonLockedViewModel(ChefGardenSeed seed, string imagePath)
			: base(seed, imagePath) { }
	}
}
