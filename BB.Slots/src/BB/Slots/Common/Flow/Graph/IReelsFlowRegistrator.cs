/*
 * Contract for a registry of flow nodes keyed by node type, each built from a task source that
 * yields that node's result type; nodes can be added, added as final, replaced, removed, or looked
 * up either generically or by a Type value.
 */
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Graph
{
	internal interface IReelsFlowRegistrator
	{
		IReadOnlyCollection<Type> GetRegistrationTypes();

		FlowNodeInfo<TNode, TResult> AddNode<TNode, TResult>(IFlowTaskSource<TNode, TResult> taskSource) where TNode : IFlowNode<TResult> where TResult : IFlowNodeResult;
		FlowNodeInfo<TNode, TResult> AddFinalNode<TNode, TResult>(IFlowTaskSource<TNode, TResult> taskSource) where TNode : IFlowNode<TResult> where TResult : IFlowNodeResult;

		/// <summary>
		/// The old node is named only by its type, TOldNode, and the returned info describes the
		/// new node built from the given task source.
		/// </summary>
		FlowNodeInfo<TNewNode, TNewResult> ReplaceNode<TOldNode, TNewNode, TNewResult>(IFlowTaskSource<TNewNode, TNewResult> taskSource)
			where TOldNode : IFlowNode 
			where TNewNode : IFlowNode<TNewResult>
			where TNewResult : IFlowNodeResult;

		void RemoveNode<TNode>() where TNode : IFlowNode;
		void RemoveNode(Type nodeType);

		FlowNodeInfo<TNode, TResult> GetNode<TNode, TResult>() where TNode : IFlowNode<TResult> where TResult : IFlowNodeResult;
		FlowNodeInfo GetNode(Type nodeType);

		/// <summary>
		/// TryGetNode reports absence through its bool result, while GetNode's signature gives no
		/// such signal.
		/// </summary>
		bool TryGetNode<TNode, TResult>(out FlowNodeInfo<TNode, TResult> nodeInfo) where TNode : IFlowNode<TResult> where TResult : IFlowNodeResult;
	}
}
