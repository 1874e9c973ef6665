/*
 * Attaches the golden pantry page's five child controllers to the page controller, in the order of
 * the calls. Each is created and added in one call. The lazy menu controller is rooted at the
 * page's LazyMenuContainer, and every other controller at the page Content.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Features.Chef.Popup.GoldenPantry.Menu;
using BB.Features.Chef.Popup.GoldenPantry.Navigation;
using BB.Features.Chef.Popup.GoldenPantry.PantryPasses;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients;
using BB.Features.Chef.Popup.Infrastructure;

namespace BB.Features.Chef.Popup.GoldenPantry
{
    class ChefGoldenPantryPageControllersInitializer : IChefPageControllersInitializer<IChefGoldenPantryPage>
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ChefGoldenPantryPageControllersInitializer(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// Runs synchronously from the page controller's OnInitialize, so all children are attached
        /// before the page controller starts.
        /// </summary>
        public void Initialize(ControllerBase controller, IChefGoldenPantryPage page)
        {
            _createControllerCommand.CreateAndAddController<ChefGoldenPantryNavigationController>(controller, null, null, page.Content, null);
            _createControllerCommand.CreateAndAddController<ChefGoldenPantryTableController>(controller, null, null, page.Content, null);
            _createControllerCommand.CreateAndAddController<ChefPickedIngredientsController>(controller, null, null, page.Content, null);
            _createControllerCommand.CreateAndAddController<ChefGoldenPantryLazyMenuController>(controller, null, null, page.LazyMenuContainer, null);
            _createControllerCommand.CreateAndAddController<ChefGoldenPantryPantryPassesController>(controller, null, null, page.Content, null);
        }
    }
}
