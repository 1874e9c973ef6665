/*
 * Declares one cancellable asynchronous creation of a controller for a dock icon, given a view
 * context, a canvas node and the icon's context, wrapped in an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedDocks.Infrastructure;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Factories
{
	public interface IFeaturedDockIconControllerFactory
	{
		Task<IOperationResult<ControllerBase>> CreateAsync(IViewContext viewContext, ContainerNode canvas, FeaturedDockIconContext iconContext, CancellationToken cancellationToken);
	}
}
