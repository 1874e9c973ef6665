/*
 * Async, cancellable command for a single objective id that returns an untyped IOperationResult.
 */
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Commands
{
    public interface IShowMapMilestoneObjectiveCompletedCommand
    {
        Task<IOperationResult> ExecuteAsync(int objectiveId, IViewContext viewContext, CancellationToken token);
    }
}
