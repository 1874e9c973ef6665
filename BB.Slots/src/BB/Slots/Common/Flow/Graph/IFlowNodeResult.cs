/*
 * Result of a flow node, reporting whether it was canceled or skipped.
 */
namespace BB.Slots.Common.Flow.Graph
{
	internal interface IFlowNodeResult
	{
		bool IsCanceled { get; }
		bool IsSkipped { get; }
	}
}
