/*
 * Declares one cancellable async fetch of a WorldAmbientAnimationsModel for a view context,
 * wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Models;
using BB.Controllers;
using Core;

namespace BB.App.Facelift.World.Ambient.Communication
{
    public interface IAmbientAnimationsCommunicationService
    {
        Task<OperationResult<WorldAmbientAnimationsModel>> GetAmbientAnimationsModelAsync(IViewContext viewContext, CancellationToken token);
    }
}
