/*
 * Applies personal progressive data to the reels after new spin data arrives. It writes the coin
 * value as text onto the matching symbol's static and animated nodes, then places overlay symbols
 * using the spin's reel stop indexes. TaskSource chains the node after GetNewDataNode and lets it
 * run only when the predicate finds both the spin result and the personal progressive data.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Data;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.Common.Data;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Nodes
{
    internal class PersonalProgressiveV1ApplyNode : IFlowNode<EmptyNodeResult>
    {
        private readonly ISymbolsProvider _symbolsProvider;
        
        /// <summary>
        /// The predicate runs first, so ExecuteAsync can rely on both data types being present and
        /// never gets a null from GetFirstOfType.
        /// </summary>
        public static readonly FlowTaskSource<PersonalProgressiveV1ApplyNode, EmptyNodeResult> TaskSource = FlowTaskSource<PersonalProgressiveV1ApplyNode, EmptyNodeResult>
            .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t), (NewDataResult p) => PersonalProgressivePresentPredicate(p ));
        
        public PersonalProgressiveV1ApplyNode(ISymbolsProvider symbolsProvider)
        {
            _symbolsProvider = symbolsProvider;
        }

        private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
        {
            SpinResultData spinResultData = newData.Data.GetFirstOfType<SpinResultData>();
            PersonalProgressiveV1Data personalProgressiveData = newData.Data.GetFirstOfType<PersonalProgressiveV1Data>();
            
            // The coin text is set before the overlay symbols are placed, so the symbol already
            // carries its value when it appears as an overlay.
            SetSymbolCoinValue(personalProgressiveData.SymbolId, personalProgressiveData.CoinValue);
            apparatus.GetSymbolsUnit().SetOverlaySymbols(personalProgressiveData.OverlayInfo, spinResultData.ReelStopIndexes);
            
            // The work is synchronous, so the task is already complete and the result only
            // reflects the token's state.
            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }

        private void SetSymbolCoinValue(Int32 symbolId, Int32 coinValue)
        {
            // If no symbol has this id, the method does nothing and the overlay step still runs.
            SymbolBundle symbolBundle = _symbolsProvider.Wrapper.Symbols.FirstOrDefault(s => s.Description.SymbolId == symbolId);

            if (symbolBundle != null)
            {
                String coinDisplayedValue = coinValue.ToCommaSeparatedString();
                
                // Both nodes get the same text under the "tf_value" key.
                symbolBundle.StaticNode.ChangeText(coinDisplayedValue, "tf_value");
                symbolBundle.AnimatedNode.ChangeText(coinDisplayedValue, "tf_value");
            }
        }
        
        private static Boolean PersonalProgressivePresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<SpinResultData>() && newData.Data.IsPresent<PersonalProgressiveV1Data>();
        }
    }
}
