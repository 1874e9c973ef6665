/*
 * Declares asynchronous setup of collapsed and expanded dock controllers under a parent controller
 * for a city type; the expanded setup is a Try call, and IsExpandedDockInitialized reports its
 * state.
 */
using BB.Features.City.Models;
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.FeaturedDocks
{
	public interface IFeaturedDockControllersInitializer
	{
		Task InitializeCollapsedDockAsync(ControllerBase parentController, CityType cityType, CancellationToken token);

		Task TryInitializeExpandedDockAsync(ControllerBase parentController, CityType cityType, CancellationToken token);

		bool IsExpandedDockInitialized { get; }
	}
}
