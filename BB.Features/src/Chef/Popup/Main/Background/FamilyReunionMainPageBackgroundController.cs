/*
 * Adds the special-dish logo to the kitchen background: during initialization it creates a logo
 * controller, marked as owned by the kitchen background, and places it in the content container of
 * the background view that the base controller provides.
 */
using BB.Assets;
using BB.Commands;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using Ioc;

namespace BB.Features.Chef.Popup.Main.Background {
    /// <summary>
    /// Kitchen background for this variant, adding the special-dish logo on top of the base
    /// background.
    /// </summary>
    internal class FamilyReunionMainPageBackgroundController : ChefMainPageBackgroundController {
        /// <summary>
        /// Creates the logo controller and attaches it to this controller; it is used once, in
        /// OnInitialize.
        /// </summary>
        private readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// Every parameter except the command is passed unchanged to the base constructor; the
        /// command is kept for initialization.
        /// </summary>
        public FamilyReunionMainPageBackgroundController(IUiFactory uiFactory,
            IChefResourcesPathResolver pathResolver,
            ChefSession chefSession,
            ChefEventAggregator chefEventAggregator,
            IChefCookingFlowDataHolder cookingFlowDataHolder,
            IChefNavigationHolder navigationHolder,
            IChefCookingFlowManager cookingFlowManager,
            IChefMainPageBackgroundTutorialViewInformer mainPageBackgroundInformer,
            ICreateControllerCommand createControllerCommand) : base(uiFactory,
            pathResolver,
            chefSession,
            chefEventAggregator,
            cookingFlowDataHolder,
            navigationHolder,
            cookingFlowManager,
            mainPageBackgroundInformer) {
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize() {
            // The cast to IContentView below needs Background to implement that interface once the
            // base has initialized; otherwise the cast throws InvalidCastException.
            base.OnInitialize();
            // Must follow base.OnInitialize, which is where Background is expected to exist; the
            // logo goes into its content container, owned as the kitchen background logo.
            _createControllerCommand.CreateAndAddController<ChefSpecialDishLogoController,
                ChefSpecialDishLogoController.Parameters>(this,
                new ChefSpecialDishLogoController.Parameters(SpecialDishLogoOwnerType.KitchenBackground),
                null,
                null,
                ((IContentView)Background).Content,
                null);
        }
    }
}
