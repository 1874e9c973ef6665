/*
 * Contract yielding the animation batches for one reel index of an apparatus, given its symbol
 * strip and the spin's flow data.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Reels;
using System.Collections.Generic;

namespace BB.Slots.Common.Data
{
    internal interface IReelStopAnimationCollector
    {
        IEnumerable<ReelsAnimationBatch> CollectAnimationsByReelId(IApparatus apparatus, int index, List<ReelSymbol> strip,
            IReadOnlyList<IFlowProcessorData> spinData);
    }
}
