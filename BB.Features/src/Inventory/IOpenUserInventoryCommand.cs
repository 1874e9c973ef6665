using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.Inventory
{
	public interface IOpenUserInventoryCommand
	{
		/// <summary>
		/// Zero for cityId or tierNumber means the caller picked no city or tier.
		/// </summary>
		public Task ExecuteAsync(ControllerBase controller, InventoryTab initialTab, int cityId = default, IViewContext viewContext = default, bool editProfileRequested = false, int tierNumber = default);

		/// <summary>
		/// The menu panel's form (BB.App Panels/Side/Menu): the inventory opens on its first tab.
		/// </summary>
		public Task ExecuteAsync(ControllerBase controller) => ExecuteAsync(controller, default(InventoryTab));
	}
}
