/*
 * Clears super stack symbols by removing every symbol tagged with the stack modifier, undoing
 * SuperStackApplyNode. Its TaskSource is built without a predicate or a data node, so no spin data
 * is read.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Flow.Modules.SuperStack.Nodes
{
    internal class SuperStackRemoveNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<SuperStackRemoveNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<SuperStackRemoveNode, EmptyNodeResult>.WithTask(
                (s, a, t) => s.ExecuteAsync(a, t));

        private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            apparatus.GetSymbolsUnit().RemoveSymbolsByModifier(SymbolModifier.Stack);
            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }
    }
}
