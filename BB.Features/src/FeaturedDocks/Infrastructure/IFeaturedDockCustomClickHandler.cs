/*
 * Declares a handler that reports whether it can take an Item; HandleAsync then receives only a
 * view context and a token, not the item.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks.Infrastructure
{
	public interface IFeaturedDockCustomClickHandler
	{
		bool CanHandle(Item item);

		Task HandleAsync(IViewContext viewContext, CancellationToken token);
	}
}
