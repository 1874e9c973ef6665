/*
 * Adds a special-dish logo to the main chef page: every constructor argument except the last is
 * handed to ChefMainPageController unchanged, and the extra controller-creation command is kept
 * for initialization. OnInitialize runs the base initialization first. It then creates a
 * ChefSpecialDishLogoController with the CookingAnimation owner type and attaches it under
 * MainPage.Content, with this controller as its parent. Nothing else in the base page is changed,
 * so all other main-page behaviour comes from the base class.
 */
using System;
using BB.Assets;
using BB.Assets.Components;
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Main.SpecialDish;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Chef.Popup.Main.TiersButton;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.ErrorHandling;
using BB.Features.EconomyChange;
using BB.Commands;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main
{
    internal class FamilyReunionMainPageController : ChefMainPageController
    {
        /// <summary>
        /// Used in OnInitialize, where the logo controller is created.
        /// </summary>
        private readonly ICreateControllerCommand _createControllerCommand;

        public FamilyReunionMainPageController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IChefMainPageControllersInitializer chefMainPageControllersInitializer,
            ChefSession chefSession,
            ChefEventAggregator chefEventAggregator,
            ChefMainPageParameters chefMainPageParameters,
            IChefMainPagePlaceholderResolver placeholderResolver,
            IChefNavigationHolder navigationHolder,
            NavigationStack navigationStack,
            IChefTiersButtonPresenter tiersButtonPresenter,
            IChefPantryButtonPresenter pantryButtonPresenter,
            IChefGoldenPantryDataProvider goldenPantryDataProvider,
            IChefEventProducer chefEventsProducer,
            IDynamicEffectsService dynamicEffectsService,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilder,
            IChefApi chefApi,
            IShowEconomyChangeAnimationCommand showEconomyChangeAnimationCommand,
            IOverlayFactory overlayFactory,
            IChefTutorialStepsHolder chefTutorialStepsHolder,
            IChefNavigationService navigationService,
            IChefCookingFlowDataHolder chefCookingFlowDataHolder,
            IChefSpecialSignboardPresenter specialSignboardPresenter,
            IChefMainPageNavigationButtonPresenter[] gardenButtonPresenters, 
            ICreateControllerCommand createControllerCommand) 
            : base(
                uiFactory,
                chefResourcesPathResolver,
                chefMainPageControllersInitializer,
                chefSession,
                chefEventAggregator,
                chefMainPageParameters,
                placeholderResolver,
                navigationHolder,
                navigationStack,
                tiersButtonPresenter,
                pantryButtonPresenter,
                goldenPantryDataProvider,
                chefEventsProducer,
                dynamicEffectsService,
                networkExecutionStrategyBuilder,
                chefApi,
                showEconomyChangeAnimationCommand,
                overlayFactory,
                chefTutorialStepsHolder,
                navigationService,
                chefCookingFlowDataHolder,
                specialSignboardPresenter,
                gardenButtonPresenters)
        {
            // The command is stored after the base constructor has run; the base class never sees
            // it.
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize()
        {
            // The base initialization runs before the logo is created, so the logo is added only
            // after everything the base initialization sets up.
            base.OnInitialize();

            // CookingAnimation is the owner type passed to the logo; it is the only setting this
            // page gives the logo controller.
            var parameters = new ChefSpecialDishLogoController.Parameters(SpecialDishLogoOwnerType.CookingAnimation);
            // This controller is passed as the owner, and MainPage.Content is passed as the node
            // the logo is placed in; both middle arguments are left null.
            _createControllerCommand.CreateAndAddController<ChefSpecialDishLogoController, ChefSpecialDishLogoController.Parameters>(
                this,
                parameters,
                null,
                null,
                MainPage.Content);
        }
    }
}
