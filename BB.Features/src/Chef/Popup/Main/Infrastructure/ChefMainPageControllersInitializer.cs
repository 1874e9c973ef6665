/*
 * Builds the chef main page by creating four child controllers under a given parent controller,
 * each using the parent's view context. The menu and banners panel go into placeholder nodes
 * supplied by the placeholder provider. Navigation and the special dish stamp card attach directly
 * to the page node. Every child except navigation also receives the page parameters. Creation goes
 * through the create-controller command, via two helpers that differ only in whether parameters
 * are passed on.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.SpecialDishStampCard;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Infrastructure
{
    internal class ChefMainPageControllersInitializer : IChefMainPageControllersInitializer
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefMainPagePlaceholderProvider _placeholderProvider;

        public ChefMainPageControllersInitializer(ICreateControllerCommand createControllerCommand, IChefMainPagePlaceholderProvider placeholderProvider)
        {
            _createControllerCommand = createControllerCommand;
            _placeholderProvider = placeholderProvider;
        }

        /// <summary>
        /// Creates the children in a fixed order: menu, banners panel, navigation, then stamp card.
        /// The method is virtual, so subclasses can change which controllers are built.
        /// </summary>
        public virtual void Initialize(ControllerBase controller, int chefId, ContainerNode page, ChefMainPageParameters parameters)
        {
            InitializeController<ChefMainMenuController>(controller, _placeholderProvider.MenuPlaceholder, parameters);
            InitializeController<ChefBannersPanelController>(controller, _placeholderProvider.BannersPanelPlaceholder, parameters);
            InitializeController<ChefMainPageNavigationController>(controller, page);
            InitializeController<ChefSpecialDishStampCardController>(controller, page, parameters);
        }

        /// <summary>
        /// Gives the child the parent's ViewContext and attaches it to the given canvas node, with
        /// the page parameters passed through to it.
        /// </summary>
        protected void InitializeController<TController>(ControllerBase controller, ContainerNode canvas, ChefMainPageParameters parameters) where TController : ControllerBase
        {
            _createControllerCommand.CreateAndAddController<TController, ChefMainPageParameters>(controller, parameters,
                viewContext: controller.ViewContext,
                canvas: canvas);
        }

        protected void InitializeController<TController>(ControllerBase controller, ContainerNode canvas) where TController : ControllerBase
        {
            _createControllerCommand.CreateAndAddController<TController>(controller,
                viewContext: controller.ViewContext,
                canvas: canvas);
        }
    }
}
