/*
 * Lists the cell group ids of the reels that should become wild, passing them from the processor
 * to WildReelsV1ApplyNode.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.WildReels.V1.Data
{
    public class WildReelsV1Data : IFlowProcessorData
    {
        public readonly IReadOnlyList<int> WildCellGroups;

        public WildReelsV1Data(IReadOnlyList<int> wildCellGroups)
        {
            WildCellGroups = wildCellGroups;
        }
    }
}
