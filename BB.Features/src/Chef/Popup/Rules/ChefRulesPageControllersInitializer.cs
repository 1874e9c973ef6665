/*
 * Builds a chef rules page's two child controllers, navigation and then chests setup, by handing
 * the parent controller and the page to an injected creation command.
 */
using BB.Commands;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefRulesPageControllersInitializer : IChefRulesPageControllersInitializer
    {
        /// <summary>
        /// Set once by the constructor; every child controller this class creates goes through it.
        /// </summary>
        private readonly ICreateControllerCommand _createControllerCommand;

        public ChefRulesPageControllersInitializer(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// Both children share the page's view context and its content holder as their canvas.
        /// </summary>
        public void Initialize(ChefRulesPageController controller, IChefRulesPage rulesPage)
        {
            // The parent controller is passed as the first argument of each call. Navigation is
            // created before chests setup.
            _createControllerCommand.CreateAndAddController<ChefRulesNavigationController>(controller, viewContext: controller.ViewContext, canvas: rulesPage.Content);
            _createControllerCommand.CreateAndAddController<ChefChestsSetupController>(controller, viewContext: controller.ViewContext, canvas: rulesPage.Content);
        }
    }
}
