/*
 * Declares showing a friend's collection item from a controller and a view context, cancellable
 * through a token.
 */
using BB.Controllers;
using BB.Features.Inventory.CollectionItems.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems
{
	public interface IShowFriendCollectionItemCommand
	{
		public Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, CollectionItemViewModel viewModel, CancellationToken token);
	}
}
