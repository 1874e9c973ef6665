/*
 * Gathers the garden's field, seeds, watering, features, rules and tutorial state into one model.
 * It derives the watering availability flags from the field and watering parts and keeps a
 * string-keyed map of impression flags that callers can read and update.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Garden.Models {
	internal class ChefGarden {
	    private readonly Dictionary<string, bool> _impressions;

		public readonly ChefGardenField Field;
		public readonly ChefGardenBotany Botany;
		public ChefGardenWatering Watering;
		public readonly ChefGardenFeatures Features;
		public readonly ChefGardenRules Rules;
		public ChefGardenTutorialState TutorialState;

		/// <summary>
		/// True only when auto mode is on and IsWateringAvailable also holds.
		/// </summary>
		public bool IsAutoWateringAvailable {
			get { return Watering.IsAutoWateringEnabled && IsWateringAvailable; }
		}

		/// <summary>
		/// Both the field and the watering part must allow watering.
		/// </summary>
		public bool IsWateringAvailable {
			get { return Field.IsWateringAvailable && Watering.IsWateringAvailable; }
		}

		public ChefGarden(ChefGardenField field, ChefGardenBotany botany, ChefGardenWatering watering, ChefGardenFeatures features, ChefGardenRules rules, ChefGardenTutorialState tutorialState, Dictionary<string, bool> impressions) {
			Field = field;
			Botany = botany;
			Watering = watering;
			Features = features;
			Rules = rules;
			TutorialState = tutorialState;
		    _impressions = impressions;
		}

	    public bool IsImpressionActive(string impression) {
	        bool value;
	        // A null map, a missing key or a stored false all read as inactive.
	        return _impressions != null && _impressions.TryGetValue(impression, out value) && value;
	    }

	    public void UpdateImpression(string impression, bool newValue) {
	        // Unlike IsImpressionActive, this needs a non-null map; the indexer adds the key if it
	        // is absent.
	        _impressions[impression] = newValue;
	    }
	}
}
