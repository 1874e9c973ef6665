/*
 * Declares opening a collection item's description from a controller and a view context, using the
 * given parameters.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Description
{
	public interface IOpenCollectionItemDescriptionCommand
	{
		Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, OpenCollectionItemDescriptionCommand.Parameters parameters);
	}
}
