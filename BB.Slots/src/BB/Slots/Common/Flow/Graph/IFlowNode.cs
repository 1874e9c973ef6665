namespace BB.Slots.Common.Flow.Graph
{
	/// <summary>
	/// A node of the reels flow graph. The graph keys its registrations by the node's runtime type.
	/// </summary>
	internal interface IFlowNode
	{
	}

	/// <summary>
	/// A flow node whose task gives a result of type TResult to the nodes that wait for it.
	/// </summary>
	internal interface IFlowNode<TResult> : IFlowNode
		where TResult : IFlowNodeResult
	{
	}
}
