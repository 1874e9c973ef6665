/*
 * Seeds menu presenter that, before the base shows the menu, sets the button view model's
 * ShouldShowPlantTooltip flag from the garden tutorial data provider. All other behaviour and
 * dependencies are passed through to ChefGardenSeedsMenuPresenter.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Garden.IngredientInfoPopup;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.IngredientInfoPopup.RemoveSeedConfirmation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu
{
    internal class FamilyReunionGardenSeedsMenuPresenter : ChefGardenSeedsMenuPresenter
    {
        /// <summary>
        /// Supplies ShouldShowSeedsMenuTooltip. The garden page module scopes it to the page, so it
        /// is shared with the other garden presenters.
        /// </summary>
        private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;

        public FamilyReunionGardenSeedsMenuPresenter(
            Func<ContainerNode, IChefGardenSeedsMenuTableComponent> chefGardenSeedsMenuTableComponentFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IShowChefGardenIngredientInfoPlantingPopupCommand ingredientInfoPlantingPopupCommand,
            IShowChefGardenIngredientInfoRemovingPopupCommand ingredientInfoRemovingPopupCommand,
            IShowRemoveSeedConfirmationPopupCommand showRemoveSeedConfirmationPopupCommand,
            IOverlayFactory overlayFactory,
            IShowChefGardenLockedItemTooltipCommand showLockedItemTooltipCommand,
            IChefAnalytics chefAnalytics,
            IChefGardenSeedsMenuTutorialViewInformer viewInformer,
            IChefGardenTutorialDataProvider tutorialDataProvider) :
            base(chefGardenSeedsMenuTableComponentFactory, chefResourcesPathResolver, chefSession, ingredientInfoPlantingPopupCommand, ingredientInfoRemovingPopupCommand, showRemoveSeedConfirmationPopupCommand, overlayFactory, showLockedItemTooltipCommand, chefAnalytics, viewInformer)
        {
            _tutorialDataProvider = tutorialDataProvider;
        }

        protected override void ShowMenu(ChefGardenSeedButtonUnlockedViewModel buttonToShow)
        {
            // The flag is set on the view model before base.ShowMenu, so the base receives it
            // already set. It is overwritten on each call, so a false from the provider clears an
            // earlier true.
            buttonToShow.ShouldShowPlantTooltip = _tutorialDataProvider.ShouldShowSeedsMenuTooltip;
            base.ShowMenu(buttonToShow);
        }
    }
}
