/*
 * Clears every symbol carrying SymbolModifier.Wild, the modifier WildReelsV1ApplyNode puts on the
 * reels it replaces. Its task takes no input data, has no presence check and completes
 * synchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes
{
    internal class WildReelsV1RemoveNode : IFlowNode<EmptyNodeResult>
    {
        #region FlowComponent interaction

        public static readonly FlowTaskSource<WildReelsV1RemoveNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<WildReelsV1RemoveNode, EmptyNodeResult>.WithTask(
                (s, a, t) => s.ExecuteAsync(a, t));

        #endregion

        private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            apparatus.GetSymbolsUnit().RemoveSymbolsByModifier(SymbolModifier.Wild);
            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }
    }
}
