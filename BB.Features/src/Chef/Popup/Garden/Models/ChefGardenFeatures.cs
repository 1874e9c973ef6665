/*
 * Bundles the features applied when the garden opens and when double or auto watering is bought.
 * It also works out once whether each purchase has any feature behind it.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Chef.Popup.Garden.Models {
	internal class ChefGardenFeatures {
		public readonly IReadOnlyCollection<FeatureModel> OnOpen;
		public readonly IReadOnlyCollection<FeatureModel> OnBuyDoubleWatering;
		public readonly IReadOnlyCollection<FeatureModel> OnBuyAutoWatering;
		public readonly bool IsBuyDoubleWateringAvailable;
		public readonly bool IsBuyAutoWateringAvailable;

		public ChefGardenFeatures(IReadOnlyCollection<FeatureModel> featuresOnOpen, IReadOnlyCollection<FeatureModel> featuresOnBuyDoubleWatering, IReadOnlyCollection<FeatureModel> featuresOnBuyAutoWatering) {
			OnOpen = featuresOnOpen;
			OnBuyDoubleWatering = featuresOnBuyDoubleWatering;
			OnBuyAutoWatering = featuresOnBuyAutoWatering;
			// The flags are fixed here. An empty collection gives false, and a null collection
			// cannot be passed, since Any is called on it.
			IsBuyDoubleWateringAvailable = OnBuyDoubleWatering.Any();
			IsBuyAutoWateringAvailable = OnBuyAutoWatering.Any();
		}
	}
}
