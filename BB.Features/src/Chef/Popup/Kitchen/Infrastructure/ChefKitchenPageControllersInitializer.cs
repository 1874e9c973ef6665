/*
 * Builds the kitchen page's child controllers under a parent controller, each drawn on a canvas
 * node and sharing the parent's view context. Four of them take the page parameters and two do
 * not, which is why the class has two overloads of the generic helper. The menu and tips
 * controllers draw into placeholders read from the provider at call time, so those placeholders
 * have to be set before Initialize runs; the other controllers draw on the page node itself.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Kitchen.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Kitchen.Navigation;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Kitchen;
using BB.Features.Chef.Popup.Main.Tips;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Infrastructure {
    internal class ChefKitchenPageControllersInitializer : IChefKitchenPageControllersInitializer {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefKitchenPagePlaceholderProvider _placeholderProvider;

        public ChefKitchenPageControllersInitializer(ICreateControllerCommand createControllerCommand, IChefKitchenPagePlaceholderProvider placeholderProvider) {
            _createControllerCommand = createControllerCommand;
            _placeholderProvider = placeholderProvider;
        }

        /// <summary>
        /// Controllers are added in this order; dish, cook-collect-share and ingredients bar draw
        /// on the page, the menu and tips draw on their placeholders, and navigation on the page.
        /// </summary>
        public void Initialize(ControllerBase controller, ContainerNode page, ChefMainPageParameters parameters) {
            InitializeController<ChefCookCollectShareController>(controller, page, parameters);
            InitializeController<ChefDishController>(controller, page, parameters);
            InitializeController<ChefIngredientsBarController>(controller, page, parameters);
            InitializeController<ChefKitchenMenuController>(controller, _placeholderProvider.KitchenMenuPlaceholder, parameters);
            InitializeController<ChefMainPageTipsController>(controller, _placeholderProvider.TipsPlaceholder);
            InitializeController<ChefKitchenPageNavigationController>(controller, page);
        }

        /// <summary>
        /// Passes the parameters through to the created controller along with the parent's view
        /// context and the chosen canvas.
        /// </summary>
        protected void InitializeController<TController>(ControllerBase controller, ContainerNode canvas, ChefMainPageParameters parameters) where TController : ControllerBase => _createControllerCommand.CreateAndAddController<TController, ChefMainPageParameters>(controller, parameters, viewContext: controller.ViewContext, canvas: canvas);

        /// <summary>
        /// Overload for controllers that need no page parameters, as used for tips and navigation.
        /// </summary>
        private void InitializeController<TController>(ControllerBase controller, ContainerNode canvas) where TController : ControllerBase => _createControllerCommand.CreateAndAddController<TController>(controller, viewContext: controller.ViewContext, canvas: canvas);
    }
}
