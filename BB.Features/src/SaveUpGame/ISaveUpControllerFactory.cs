/*
 * Declares async, cancellable creation of a save-up controller with a SaveUpControllerResult,
 * built from data, source and view context and wrapped in an operation result.
 */
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame
{
    public interface ISaveUpControllerFactory
    {
        Task<IOperationResult<ControllerWithResultBase<SaveUpControllerResult>>> CreateAsync(SaveUpData data, SaveUpGameSource source, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
