/*
 * Synchronous call that takes a milestone id and a token and returns nothing to await.
 */
using System.Threading;

namespace BB.Features.MapMilestones.Commands
{
    public interface IMarkObjectivesAsViewedCommand
    {
        void Execute(int milestoneId, CancellationToken token);
    }
}
