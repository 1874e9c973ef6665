/*
 * Read-only holder for one spin's result as passed between flow nodes. The stop and animation
 * nodes loop once per entry in ReelStopIndexes, so its count sets how many reels they handle.
 */
namespace BB.Slots.Common.Flow.Modules.Spin.Data
{
	using BB.Slots.Common.Flow.Modules.Common.Processors;
	using System.Collections.Generic;

	public class SpinResultData : IFlowProcessorData
	{
		public readonly int ApparatusId;
		public readonly IReadOnlyList<int> ReelStopIndexes;
		public readonly IReadOnlyList<int> AnimatedSymbols;

		public SpinResultData(int apparatusId, IReadOnlyList<int> reelStopIndexes, IReadOnlyList<int> animatedSymbols)
		{
			ApparatusId = apparatusId;
			ReelStopIndexes = reelStopIndexes;
			AnimatedSymbols = animatedSymbols;
		}
	}
}
