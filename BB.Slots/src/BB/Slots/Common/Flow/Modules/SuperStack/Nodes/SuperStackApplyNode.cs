/*
 * Applies super stack data to the apparatus. When the new spin data holds SuperStackData, the
 * mapping is set on the symbols unit as reference symbols tagged with the stack modifier, which
 * SuperStackRemoveNode later clears by that tag. The work is synchronous, so the result is wrapped
 * in a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.SuperStack.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.SuperStack.Nodes
{
    internal class SuperStackApplyNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<SuperStackApplyNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<SuperStackApplyNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t),
                SuperStackPresentPredicate);

        private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData,
            CancellationToken token)
        {
            // The predicate has already required SuperStackData to be present, so the first
            // instance is taken.
            SuperStackData superStack = newData.Data.GetFirstOfType<SuperStackData>();
            apparatus.GetSymbolsUnit().SetReferenceSymbols(superStack.ReferenceSymbols, SymbolModifier.Stack);
            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }

        private static bool SuperStackPresentPredicate(NewDataResult newData) =>
            newData.Data.IsPresent<SuperStackData>();
    }
}
