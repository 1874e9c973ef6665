/*
 * Builds a save-up game controller that returns a SaveUpControllerResult. The controller is chosen
 * by game type, data and source, and it is created asynchronously as a cancellable operation
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.SaveUpGame.Infrastructure
{
	interface ISaveUpGameControllerFactory
	{
		Task<IOperationResult<ControllerWithResultBase<SaveUpControllerResult>>> CreateAsync(
			SaveUpGameType type,
			SaveUpData data,
			SaveUpGameSource source,
			IViewContext viewContext,
			CancellationToken cancellationToken
		);
	}
}
