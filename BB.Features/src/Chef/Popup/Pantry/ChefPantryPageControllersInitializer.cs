/*
 * Adds the pantry page's child controllers under a parent controller, each created by the shared
 * command with the page's content node as its view root. Because every child receives
 * page.Content, the page must already exist when Initialize is called. The two null arguments are
 * the same for every child.
 */
using BB.Commands;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Pantry.IngredientsTable;
using BB.Features.Chef.Popup.Pantry.PantryPasses;
using BB.Features.Chef.Popup.Pantry.TradeOffer;

namespace BB.Features.Chef.Popup.Pantry
{
    internal class ChefPantryPageControllersInitializer : IChefPageControllersInitializer<IChefPantryPage>
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public ChefPantryPageControllersInitializer(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public void Initialize(Controllers.ControllerBase controller, IChefPantryPage page)
        {
            _createControllerCommand.CreateAndAddController<ChefPantryNavigationController>(controller, null, null, page.Content);
            _createControllerCommand.CreateAndAddController<ChefPantryTableController>(controller, null, null, page.Content);
            _createControllerCommand.CreateAndAddController<ChefPantryButtonsPanelController>(controller, null, null, page.Content);
            _createControllerCommand.CreateAndAddController<ChefTradeOfferPopupController>(controller, null, null, page.Content);
        }
    }
}
