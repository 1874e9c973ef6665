/*
 * Opens the chef for a controller and view context with a ChefOpenSource, returning an
 * OperationResult of Unit.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup
{
	internal interface IOpenAvailableChefCommand
	{
		Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, ChefOpenSource source, CancellationToken token);
	}
}
