/*
 * Declares the hourly chest collection command, which returns a bare Task, so no collected result
 * is handed back to the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefCollectHourlyChestCommand
	{
		Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token);
	}
}
