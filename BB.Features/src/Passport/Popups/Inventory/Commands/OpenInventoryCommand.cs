/*
 * Opens the inventory popup by packing the details flag and city id into
 * InventoryController.Parameters and letting the create-controller command build
 * InventoryController and attach it under the given controller.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;

namespace BB.Features.Passport.Popups.Inventory.Commands
{
    public class OpenInventoryCommand : IOpenInventoryCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenInventoryCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(
            ControllerBase controller,
            bool shouldShowDetails = false,
            int cityId = 0,
            IViewContext viewContext = null
        )
        {
            InventoryController.Parameters data = new InventoryController.Parameters
            {
                ShouldShowDetails = shouldShowDetails,
                CityId = cityId
            };

            // The returned task is the one from the create-controller command, so callers can
            // await the controller's creation; viewContext is passed through unchanged.
            return _createControllerCommand.CreateAndAddControllerAsync<InventoryController, InventoryController.Parameters, Monosyne.Unit>(controller, data, viewContext: viewContext);
        }
    }
}
