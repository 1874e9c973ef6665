/*
 * Adds the special dish logo, in feature area owner mode, and the special dish characters as extra
 * child controllers on the canvas of the base banners panel tabs controller, then runs the base
 * initialization. The constructor passes every shared dependency to the base class and keeps only
 * the create-controller command, which it uses for these two children.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    /// <summary>
    /// Banners panel tabs variant that also attaches the special dish logo, in feature area mode,
    /// and the special dish characters to the panel canvas.
    /// </summary>
    class CaribbeanCruiseBannersPanelTabsController : ChefBannersPanelTabsController
    {
        /// <summary>
        /// Held only by this subclass and used only in OnInitialize; the base constructor does not
        /// receive it.
        /// </summary>
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Every argument except the last is passed to the base constructor in the same order, so a
        /// change to the base signature needs a matching change here.
        /// </summary>
        public CaribbeanCruiseBannersPanelTabsController(IControllerFactory controllerFactory,
                                                         ChefSession chefSession,
                                                         ChefEventAggregator eventAggregator,
                                                         IChefTutorialStepsHolder chefTutorialStepsHolder,
                                                         IBannerViewsFactory viewsFactory,
                                                         IChefNavigationService navigationService,
                                                         IChefAnalytics chefAnalytics,
                                                         IChefFeaturesAreaTabProvider featuresAreaTabProvider,
                                                         System.Func<ContainerNode, IChefBannersPanelFirstSeedReadyForWateringTooltipComponent> wateringComponentFactory,
                                                         System.Func<ContainerNode, IChefBannersPanelTabsComponent> tabsComponentFactory,
                                                         IChefSendTooltipImpressionCommand tooltipImpressionCommand,
                                                         IChefNavigationHolder navigationHolder,
                                                         ICreateControllerCommand createControllerCommand)
            : base(controllerFactory, chefSession, eventAggregator, chefTutorialStepsHolder, viewsFactory, navigationService, chefAnalytics, featuresAreaTabProvider, wateringComponentFactory, tabsComponentFactory, tooltipImpressionCommand, navigationHolder)
        {
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// Both child controllers are added before base initialization runs, so they already exist
        /// when the base tabs controller initializes.
        /// </summary>
        protected override void OnInitialize()
        {
            // The logo controller gets its owner type through a Parameters object, not a
            // constructor argument, so the owner is fixed when the controller is created.
            var param = new ChefSpecialDishLogoController.Parameters(SpecialDishLogoOwnerType.FeatureArea);
            // This controller is the parent and Canvas is the container node, so the logo's
            // lifetime follows this controller.
            _createControllerCommand.CreateAndAddController<ChefSpecialDishLogoController, ChefSpecialDishLogoController.Parameters>(this, param, null, null, Canvas);

            // The characters controller uses the overload without parameters and is attached to
            // the same parent and Canvas, after the logo.
            _createControllerCommand.CreateAndAddController<SpecialDishCharactersController>(this, null, null, Canvas);
            base.OnInitialize();
        }
    }
}
