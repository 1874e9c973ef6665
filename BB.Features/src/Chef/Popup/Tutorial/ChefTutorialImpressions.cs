/*
 * String keys for impressions about chef tutorial tooltips and tutorial completion.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers;
using BB.Features.Chef.Domain.Sessions;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Models;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Tutorial
{
    internal class ChefTutorialImpressions
    {
        public const string GoldenPantryTooltipViewedImpression = "pp_tooltip_viewed";
        public const string MissionBasketChaseTooltipViewedImpression = "mission_basket_chase_tooltip_viewed";
        public const string GardenBulkPlantingTooltipViewedImpression = "chef_garden_bulk_planting_impression_viewed";
        public const string DishMultipleCookTooltipViewedImpresssion = "cook_multiple_times_impression";
        /// <summary>
        /// Same string as ChefTutorialSteps.ShowFinishPopup.
        /// </summary>
        public const string ChefTutorialFinishedImpression = "finished";
        /// <summary>
        /// Same value as MissionBasketChaseTooltipViewedImpression, so any comparison against
        /// either constant matches both.
        /// </summary>
        public const string ChefAfterTutorialMissionTooltipViewedImpression = "mission_basket_chase_tooltip_viewed";
        public const string ChefAfterTutorialFeatureAreaNotPlantedTooltipViewedImpression = "feature_area_not_planted_tooltip_viewed";
        public const string ChefAfterTutorialSpecialDishTooltipViewedImpression = "feature_area_special_dish_tooltip_viewed";
        public const string GardenBoostAreaOnTutorialViewedImpression = "garden_boost_area_on_tutorial_viewed";
    }
}
