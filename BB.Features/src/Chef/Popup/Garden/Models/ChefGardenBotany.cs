/*
 * Holds the read-only list of seeds the garden offers.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Garden.Models {
	internal class ChefGardenBotany {
		public readonly IReadOnlyList<ChefGardenSeed> Seeds;

		public ChefGardenBotany(IReadOnlyList<ChefGardenSeed> seeds) {
			Seeds = seeds;
		}
	}
}
