/*
 * Changes only the watering step of the garden page controller. Every dependency is passed to the
 * shared base, and the field and watering presenters are also kept here. WaterAsync runs the
 * watering presenter first and then the field presenter, awaiting each through
 * WithFastCancellationSafe with the controller's StopToken. Between the two steps it checks
 * IsControllerDead, so a controller stopped during the first step does not start the second.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Boosts;
using BB.Features.Chef.Popup.Garden.CloseConfirmationPopup;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Rules;
using BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering;
using BB.Features.Chef.Popup.Garden.Rules.SecretPopup;
using BB.Features.Chef.Popup.Garden.Rules.WateringMultiplier;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using Core.Utils;
using System;
using BB.Assets.Components;

namespace BB.Features.Chef.Popup.Garden
{
    /// <summary>
    /// Only WaterAsync is overridden; the rest of the page's behavior is inherited from
    /// ChefGardenPageControllerBase.
    /// </summary>
    internal class ChefGardenPageController : ChefGardenPageControllerBase
    {
        /// <summary>
        /// These are the same instances given to the base constructor, kept here because WaterAsync
        /// calls them directly.
        /// </summary>
        private readonly IChefGardenFieldPresenter _fieldPresenter;
        private readonly IChefGardenWateringPresenter _wateringPresenter;

        /// <summary>
        /// Takes the base's full dependency list and passes it through unchanged and in the same
        /// order. Any parameter added to the base constructor has to be added here too.
        /// </summary>
        public ChefGardenPageController(
            NavigationStack navigationStack,
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefGardenService gardenService,
            IOverlayFactory overlayFactory,
            IChefGardenFieldPresenter fieldPresenter,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IChefGardenWateringPresenter wateringPresenter,
            ChefEventAggregator eventAggregator,
            IChefGardenSeedsMenuPresenter chefGardenSeedsMenuPresenter,
            IChefGardenBoostsPanelPresenter boostsPanelPresenter, 
            IShowChefGardenWateringMultiplierRulesPopupCommand showWateringMultiplierRulesCommand, 
            IShowChefGardenAutomaticWateringRulesPopupCommand showAutomaticWateringRulesCommand, 
            IShowChefGardenEliteAutomaticWateringRulesPopupCommand showEliteAutomaticWateringRulesCommand, 
            IShowChefGardenRulesPopupCommand showChefGardenRulesPopupCommand, 
            IShowGardenSecretPopupCommand showSecretPopupCommand, 
            IChefNavigationService navigationService, 
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory, 
            IChefAnalytics chefAnalytics, 
            IChefPantryButtonPresenter pantryButtonPresenter, 
            ChefGardenPageParameters parameters,
            IDynamicEffectsService dynamicEffectsService, 
            IShowGardenCloseConfirmationPopupCommand showGardenCloseConfirmationPopupCommand, 
            IChefTutorialStepsHolder tutorialStepsHolder, 
            ICreateControllerCommand createControllerCommand,
            IChefGardenTutorialDataProvider tutorialDataProvider,
            IChefNavigationHolder navigationHolder) : base(
            navigationStack,
            uiFactory,
            chefResourcesPathResolver,
            chefSession,
            gardenService,
            overlayFactory,
            fieldPresenter,
            featuredTriggeringSystem,
            wateringPresenter,
            eventAggregator,
            chefGardenSeedsMenuPresenter,
            boostsPanelPresenter, 
            showWateringMultiplierRulesCommand, 
            showAutomaticWateringRulesCommand, 
            showEliteAutomaticWateringRulesCommand, 
            showChefGardenRulesPopupCommand, 
            showSecretPopupCommand, 
            navigationService, 
            subscriptionFacadeFactory, 
            chefAnalytics, 
            pantryButtonPresenter, 
            parameters, 
            dynamicEffectsService, 
            showGardenCloseConfirmationPopupCommand, 
            tutorialStepsHolder, 
            createControllerCommand, 
            tutorialDataProvider, 
            navigationHolder)
        {
            _fieldPresenter = fieldPresenter;
            _wateringPresenter = wateringPresenter;
        }

        /// <summary>
        /// The view context goes only to the field presenter; the watering presenter's step takes
        /// no arguments.
        /// </summary>
        protected override async Task WaterAsync(IViewContext viewContext)
        {
            // The watering presenter runs first, and the field is watered only after this task
            // finishes.
            await _wateringPresenter.WaterAsync().WithFastCancellationSafe(StopToken);

            // The controller can be stopped while the first await is pending, so its state is
            // checked again before the field step starts.
            if (IsControllerDead)
            {
                return;
            }

            // Awaited with the same StopToken as the first step.
            await _fieldPresenter.WaterAsync(viewContext).WithFastCancellationSafe(StopToken);
        }
    }
}
