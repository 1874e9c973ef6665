/*
 * Holds the cell group ids whose reels the V2 wild-reels node stops; the list is stored as given.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.WildReels.V2.Data
{
	public class WildReelsV2Data : IFlowProcessorData
	{
		public readonly IReadOnlyList<int> WildCellGroups;

		public WildReelsV2Data(IReadOnlyList<int> wildCellGroups)
		{
			WildCellGroups = wildCellGroups;
		}
	}
}
