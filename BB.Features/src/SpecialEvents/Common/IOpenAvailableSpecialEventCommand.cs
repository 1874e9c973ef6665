/*
 * Opens an available special event under a controller and a view context, returning an
 * OperationResult that carries Unit, so no value, and honouring a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Monosyne;

namespace BB.Features.SpecialEvents.Common
{
    internal interface IOpenAvailableSpecialEventCommand
    {
        Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext,
            CancellationToken token);
    }
}
