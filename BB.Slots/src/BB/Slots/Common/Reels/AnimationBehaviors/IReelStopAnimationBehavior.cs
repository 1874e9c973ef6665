/*
 * Creates animation batches for a reel stop from the apparatus, the reel index, the symbol strip
 * and the spin data list.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Reels.AnimationBehaviors
{
    internal interface IReelStopAnimationBehavior
    {
        IEnumerable<ReelsAnimationBatch> CreateAnimationBatches(IApparatus apparatus, int index,
            List<ReelSymbol> strip, IReadOnlyList<IFlowProcessorData> spinData);
    }
}
