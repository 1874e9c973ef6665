/*
 * Turns whole reels into a tall wild symbol after a spin. The constructor picks the first symbol
 * that is wild and spans more than one row. When no such symbol exists, ExecuteAsync does nothing.
 * Otherwise, for each wild cell group it fills the stopped reel with that symbol, marked with
 * SymbolModifier.Wild, and stops that reel again without anticipation. It waits for all those
 * stops to finish. Both SpinResultData and WildReelsV1Data must be present for the task to be
 * paired with this node.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes
{
    internal class WildReelsV1ApplyNode : IFlowNode<EmptyNodeResult>
    {
        #region FlowComponent interaction
        public static readonly FlowTaskSource<WildReelsV1ApplyNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<WildReelsV1ApplyNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t), WildReelsPresentPredicate);

        private static bool WildReelsPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<SpinResultData>() && newData.Data.IsPresent<WildReelsV1Data>();
        }
        #endregion

        private readonly bool _hasLongWildSymbol;
        private readonly int _longWildSymbolId;
        
        public WildReelsV1ApplyNode(ISymbolsProvider provider)
        {
            // Only the first matching symbol is used if several are tall wilds.
            var symbol = provider.Wrapper.Symbols.FirstOrDefault(s => s.Description.RowSpan > 1 && s.Description.IsWild);
            if (symbol != null)
            {
                _hasLongWildSymbol = true;
                _longWildSymbolId = symbol.Description.SymbolId;
            }
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData,
            CancellationToken token)
        {
            if (_hasLongWildSymbol)
            {
                var spinResult = newData.Data.GetFirstOfType<SpinResultData>();
                var wildReels = newData.Data.GetFirstOfType<WildReelsV1Data>();
                // The list capacity is the number of reels, the largest number of stops this loop
                // can start when each cell group maps to a different reel.
                var tasks = new List<Task>(spinResult.ReelStopIndexes.Count);
                var strips = apparatus.GetReelsUnit().GetStoppedStrips(spinResult.ReelStopIndexes);
                foreach (var cellGroupId in wildReels.WildCellGroups)
                {
                    // The cell group id is mapped to a reel index, which then indexes both the
                    // stop indexes and the stopped strips.
                    var reelIndex = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(cellGroupId);
                    // The replacement list is as long as the reel's stopped strip; a strip of 3
                    // symbols gives three copies of the wild id.
                    apparatus.GetSymbolsUnit().
                        ReplaceStoppedReelByReference(reelIndex, 
                            spinResult.ReelStopIndexes[reelIndex], 
                            Enumerable.Repeat(_longWildSymbolId, strips[reelIndex].Count).ToList(), SymbolModifier.Wild);
                    // The reel is stopped again at the same stop index so the replaced symbols
                    // show. The stops for all wild reels run concurrently.
                    tasks.Add(apparatus.GetSpinUnit().StopReelAndWaitAsync(reelIndex, 
                        spinResult.ReelStopIndexes[reelIndex], ReelAnticipationInfo.NoAnticipation, false, token));
                }

                await Task.WhenAll(tasks);
            }
            
            return EmptyNodeResult.FromTokenState(token);
        }
    }
}
