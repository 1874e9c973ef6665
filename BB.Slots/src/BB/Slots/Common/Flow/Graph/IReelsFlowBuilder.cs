/*
 * Turns a read-only list of flow nodes into a reels flow graph.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Graph
{
	internal interface IReelsFlowBuilder
	{
		ReelsFlowGraph Build(IReadOnlyList<IFlowNode> nodes);
	}
}
