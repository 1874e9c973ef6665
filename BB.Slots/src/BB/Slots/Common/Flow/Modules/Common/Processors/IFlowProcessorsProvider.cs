/*
 * Exposes flow processors as a read-only collection.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.Common.Processors
{
	public interface IFlowProcessorsProvider
	{
		IReadOnlyCollection<IFlowProcessor> Processors { get; }
	}
}
