/*
 * Collects updates from a read-only list of flow processor data.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.Common.Services
{
	internal interface ISpinDataUpdateCollector
	{
		void Collect(IReadOnlyList<IFlowProcessorData> spinData);
	}
}
