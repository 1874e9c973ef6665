/*
 * Base for milestone nodes, which do no work and only mark a point in the flow by their tag. The
 * shared task source completes at once with a result taken from the cancellation token's state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones
{
    internal abstract class MilestoneNodeBase : IFlowNode<EmptyNodeResult>
    {
        public abstract MilestoneTag Tag { get; }

        public static FlowTaskSource<TMilestone, EmptyNodeResult> GetTaskSource<TMilestone>() where TMilestone : MilestoneNodeBase, IFlowNode<EmptyNodeResult> =>
            FlowTaskSource<TMilestone, EmptyNodeResult>.WithTask((s, a, t) => s.ExecuteAsync(t));

        private Task<EmptyNodeResult> ExecuteAsync(CancellationToken token)
        {
            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }
    }
}
