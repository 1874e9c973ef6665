/*
 * Declares one asynchronous call that, given a view context and a cancellation token, yields a
 * SlotsArenaModel wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Facelift.SlotsArena.Common.Models;
using Core;

namespace BB.Features.Facelift.SlotsArena.Communication.Services
{
	public interface ISlotsArenaCommunicationService
	{
		Task<OperationResult<SlotsArenaModel>> GetSlotsArenaGridDataAsync(IViewContext viewContext, CancellationToken cancellationToken);
	}
}
