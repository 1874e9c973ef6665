/*
 * Disposable source of garden tutorial flags: TutorialState plus read-only booleans that tell the
 * garden which tooltips, rules popups and panels to show. Initialize receives a ChefGarden.
 * AutoWateringRulesAfterPlantShown is the only writable member and is set-only, so callers can
 * report that those rules were shown but cannot read the value back here.
 */
namespace BB.Features.Chef.Popup.Garden.Tutorial
{
    using System;
    using BB.Features.Chef.Popup.Garden.Models;

    internal interface IChefGardenTutorialDataProvider : IDisposable
    {
        ChefGardenTutorialState TutorialState { get; }

        bool ShouldShowFirstWateringTooltip { get; }

        bool ShouldShowSecondWateringTooltip { get; }

        bool ShouldShowWateringExplanationTooltip { get; }

        bool ShouldShowAutoWateringExplanationTooltip { get; }

        bool ShouldShowFirstPlantTooltip { get; }

        bool ShouldShowPlantAgainTooltip { get; }

        bool ShouldShowIngredientReadyTooltip { get; }

        bool ShouldShowAutoWateringRulesOnStart { get; }

        bool ShouldShowAutoWateringRulesAfterPlant { get; }

        bool ShouldShowBoostsPanel { get; }

        bool ShouldShowSeedsMenuTooltip { get; }

        bool ShouldUpdateBoostAreaOnPlant { get; }

        bool AutoWateringRulesAfterPlantShown { set; }

        void Initialize(ChefGarden garden);
    }
}
