/*
 * Holds nudge counts keyed by cell group id, passed from NudgeProcessor to NudgeNode.
 */
namespace BB.Slots.Common.Flow.Modules.Nudge.Data
{
	using System.Collections.Generic;
	using Common.Processors;

	public class NudgeData : IFlowProcessorData
	{
		public readonly Dictionary<int, int> Nudges;

		public NudgeData(Dictionary<int, int> nudges)
		{
			Nudges = nudges;
		}
	}
}
