/*
 * Carries one apparatus's reel swaps through the flow: its id plus a read-only list of cell group
 * and reel pairs. The constructor takes the list before the id.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.SwappingReels.Data
{
    public class SwappingReelsData : IFlowProcessorData
    {
        public readonly int ApparatusId;
        public readonly IReadOnlyList<ReelSwapInfo> ReelSwapInfo;

        public SwappingReelsData(IReadOnlyList<ReelSwapInfo> reelSwapInfo, int apparatusId)
        {
            ReelSwapInfo = reelSwapInfo;
            ApparatusId = apparatusId;
        }
    }
}
