/*
 * Fetches piggy data with a view context, or silently with only a token; both return an
 * IOperationResult with no payload.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Piggy.Common.Communication
{
	public interface IGetPiggyDataCommand
	{
		Task<IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken token);

		Task<IOperationResult> ExecuteSilentAsync(CancellationToken token);
	}
}
