/*
 * Opens the inventory from a controller as an awaitable task.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Passport.Popups.Inventory.Commands
{
	public interface IOpenInventoryCommand
	{
		/// <summary>
		/// When these arguments are left out, cityId is 0, shouldShowDetails is false and
		/// viewContext is null.
		/// </summary>
		Task ExecuteAsync(ControllerBase controller, bool shouldShowDetails = false, int cityId = default, IViewContext viewContext = null);
	}
}
