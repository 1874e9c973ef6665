using BB.Slots.Common.Reels;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Graph
{
	/// <summary>
	/// Gives the task a flow node runs, using the results of the nodes its parameters name.
	/// </summary>
	internal interface IFlowTaskSource
	{
		FlowTaskParameter[] Parameters { get; }
		Task<FlowTaskResult<IFlowNodeResult>> GetTaskAsync(IFlowNode node, IApparatus apparatus, IFlowNodeResult[] parameters, CancellationToken token);
	}

	/// <summary>
	/// The task source of one node type, giving its results of type TResult.
	/// </summary>
	internal interface IFlowTaskSource<TNode, TResult> : IFlowTaskSource
		where TNode : IFlowNode<TResult>
		where TResult : IFlowNodeResult
	{
	}
}
