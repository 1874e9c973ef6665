/*
 * Immutable set of five flags that decide whether the watering multiplier rules, automatic
 * watering rules, boost area, booster tooltip and secret-set popup are shown. The constructor
 * takes them positionally in field order, so swapping two bool arguments still compiles.
 */
namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenRules
    {
        public readonly bool ShouldShowWateringMultiplierRules;
        public readonly bool ShouldShowAutomaticWateringRules;
        public readonly bool ShouldShowBoostArea;
        public readonly bool ShouldShowBoosterInfoTooltip;
        public readonly bool ShouldShowSecretSetUnlockedPopup;

        public ChefGardenRules(bool shouldShowWateringMultiplierRules, bool shouldShowAutomaticWateringRules,
            bool shouldShowBoostArea, bool shouldShowBoosterInfoTooltip, bool shouldShowSecretSetUnlockedPopup)
        {
            ShouldShowWateringMultiplierRules = shouldShowWateringMultiplierRules;
            ShouldShowAutomaticWateringRules = shouldShowAutomaticWateringRules;
            ShouldShowBoostArea = shouldShowBoostArea;
            ShouldShowBoosterInfoTooltip = shouldShowBoosterInfoTooltip;
            ShouldShowSecretSetUnlockedPopup = shouldShowSecretSetUnlockedPopup;
        }
    }
}
