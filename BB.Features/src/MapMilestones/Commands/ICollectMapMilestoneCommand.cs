/*
 * Async, cancellable command that collects a milestone by id within a view context and returns a
 * CollectMapMilestoneResult.
 */
using BB.Controllers;
using BB.Features.MapMilestones.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Commands
{
	public interface ICollectMapMilestoneCommand
    {
        Task<CollectMapMilestoneResult> ExecuteAsync(int milestoneId, IViewContext viewContext, CancellationToken token);
    }
}
