/*
 * Declares opening a friend's inventory on a given tab; the view context, the pre-opening callback
 * and the city id are optional.
 */
using BB.Controllers;
using BB.Features.User.Models;
using System;
using System.Threading.Tasks;

namespace BB.Features.Inventory
{
	public interface IOpenFriendInventoryCommand
	{
		public Task ExecuteAsync(ControllerBase inventoryOpener, InventoryTab inventoryTab, UserModel user, IViewContext viewContext = default, Action beforeMetaFeatureOpening = default, int cityId = default);
	}
}
