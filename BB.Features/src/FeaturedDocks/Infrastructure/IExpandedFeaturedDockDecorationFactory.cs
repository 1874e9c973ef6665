/*
 * Declares one cancellable asynchronous creation of a controller for a city type on a canvas node,
 * wrapped in an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.City.Models;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Infrastructure
{
	public interface IExpandedFeaturedDockDecorationFactory
	{
		Task<IOperationResult<ControllerBase>> CreateControllerAsync(CityType cityType, ContainerNode canvas, CancellationToken token);
	}
}
