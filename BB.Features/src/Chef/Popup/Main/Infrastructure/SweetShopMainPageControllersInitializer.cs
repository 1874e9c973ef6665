/*
 * Extends the base main page setup. It first runs the base initialization, then adds a
 * SpecialDishCharactersController through the base helper. Finally it adds a special dish logo
 * controller with the FeatureArea owner type, placed in the logo placeholder.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Infrastructure
{
    internal class SweetShopMainPageControllersInitializer : ChefMainPageControllersInitializer
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefMainPagePlaceholderProvider _placeholderProvider;

        public SweetShopMainPageControllersInitializer(ICreateControllerCommand createControllerCommand, IChefMainPagePlaceholderProvider placeholderProvider) : base(createControllerCommand, placeholderProvider)
        {
            _createControllerCommand = createControllerCommand;
            _placeholderProvider = placeholderProvider;
        }

        public override void Initialize(ControllerBase controller, int chefId, ContainerNode mainPage, ChefMainPageParameters parameters)
        {
            // The base controllers are created first, and the two extra controllers are added
            // after them.
            base.Initialize(controller, chefId, mainPage, parameters);

            InitializeController<SpecialDishCharactersController>(controller, mainPage, parameters);
            // The logo placeholder is read at call time, so the placeholder resolver must already
            // be initialized for the page.
            _createControllerCommand.CreateAndAddController<ChefSpecialDishLogoController, ChefSpecialDishLogoController.Parameters>(controller, new ChefSpecialDishLogoController.Parameters(SpecialDishLogoOwnerType.FeatureArea), null, null, _placeholderProvider.SpecialDishLogoPlaceholder);
        }
    }
}
