/*
 * Common base for seed button models. It fixes the seed and its image path at construction.
 */
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Models {
	internal abstract class ChefGardenSeedButtonViewModelBase : ViewModelBase {
		public readonly ChefGardenSeed Seed;
		public readonly string ImagePath;

		protected ChefGardenSeedButtonViewModelBase(ChefGardenSeed seed, string imagePath) {
			Seed = seed;
			ImagePath = imagePath;
		}
	}
}
