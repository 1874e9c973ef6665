/*
 * Collects the animation batches for one reel of an apparatus, given the reel index, its symbol
 * strip and the processed spin data list.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.ReelStopActions.Services
{
    internal interface IReelStopAnimationCollector
    {
        IEnumerable<ReelsAnimationBatch> CollectAnimationsByReelId(IApparatus apparatus, int index,
            List<ReelSymbol> strip, IReadOnlyList<IFlowProcessorData> spinData);
    }
}
