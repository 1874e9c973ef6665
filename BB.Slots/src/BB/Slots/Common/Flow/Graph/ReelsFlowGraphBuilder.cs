/*
 * Collects FlowNodeInfo registrations and builds a ReelsFlowGraph from them plus the node
 * instances. Registration rejects a duplicate node type, and a duplicate result type unless that
 * type is EmptyNodeResult. This keeps GetNode lookups unambiguous and lets the executor pick
 * parameters by result type. ReplaceNode keeps the old node's final flag, RemoveNode strips the
 * removed type from every other node's edges, and GetRegistrationTypes lists the registered node
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Flow.Graph
{
    internal class ReelsFlowGraphBuilder : IReelsFlowBuilder, IReelsFlowRegistrator
    {
        public ReelsFlowGraphBuilder()
        {
            _nodesInfo = new List<FlowNodeInfo>();
        }

        public IReadOnlyCollection<Type> GetRegistrationTypes()
        {
            return _nodesInfo.Select(s => s.NodeType).ToArray();
        }

        public ReelsFlowGraph Build(IReadOnlyList<IFlowNode> nodes)
        {
            return new ReelsFlowGraph(nodes, _nodesInfo);
        }

        public FlowNodeInfo<TNode, TResult> AddNode<TNode, TResult>(IFlowTaskSource<TNode, TResult> taskSource)
            where TNode : IFlowNode<TResult>
            where TResult : IFlowNodeResult
        {
            return AddNodeInternal(false, taskSource);
        }

        public FlowNodeInfo<TNode, TResult> AddFinalNode<TNode, TResult>(IFlowTaskSource<TNode, TResult> taskSource)
            where TNode : IFlowNode<TResult>
            where TResult : IFlowNodeResult
        {
            return AddNodeInternal(true, taskSource);
        }

        public FlowNodeInfo<TNewNode, TNewResult> ReplaceNode<TOldNode, TNewNode, TNewResult>(IFlowTaskSource<TNewNode, TNewResult> taskSource)
            where TOldNode : IFlowNode
            where TNewNode : IFlowNode<TNewResult>
            where TNewResult : IFlowNodeResult
        {
            // The old info is read before removal so that its final flag carries over to the new
            // node.
            var oldNodeInfo = GetNodeInfo(typeof(TOldNode));

            // This drops the old node's edges and every other node's edges to TOldNode. The new
            // node starts with only its task source's parameter edges, and others must re-add
            // edges to it.
            RemoveNode<TOldNode>();

            return oldNodeInfo.IsFinal
                ? AddFinalNode<TNewNode, TNewResult>(taskSource)
                : AddNode<TNewNode, TNewResult>(taskSource);
        }

        public void RemoveNode<TNode>()
            where TNode : IFlowNode
        {
            RemoveNode(typeof(TNode));
        }

        public void RemoveNode(Type nodeType)
        {
            // GetNodeInfo throws for an unknown type before Remove runs.
            if (!_nodesInfo.Remove(GetNodeInfo(nodeType)))
                throw new InvalidOperationException($"Unable to find node {nodeType}!");

            // Edges to the removed type are cleared so that no other node keeps waiting on it.
            foreach (var info in _nodesInfo)
            {
                info.RemoveChildDependency(nodeType);
                info.RemoveParentDependency(nodeType);
            }
        }

        public FlowNodeInfo<TNode, TResult> GetNode<TNode, TResult>()
            where TNode : IFlowNode<TResult>
            where TResult : IFlowNodeResult
        {
            // First throws when no info has both types.
            return _nodesInfo.First(i => i.NodeType == typeof(TNode) && i.ResultType == typeof(TResult)) as FlowNodeInfo<TNode, TResult>;
        }

        public FlowNodeInfo GetNode(Type nodeType)
        {
            return _nodesInfo.First(i => i.NodeType == nodeType);
        }

        public bool TryGetNode<TNode, TResult>(out FlowNodeInfo<TNode, TResult> nodeInfo)
            where TNode : IFlowNode<TResult>
            where TResult : IFlowNodeResult
        {
            // This matches on both node and result type, like GetNode<TNode, TResult>, but returns
            // false instead of throwing.
            var info = _nodesInfo.FirstOrDefault(i => i.NodeType == typeof(TNode) && i.ResultType == typeof(TResult));
            if (info != null)
            {
                nodeInfo = info as FlowNodeInfo<TNode, TResult>;
                return true;
            }
            nodeInfo = null;
            return false;
        }

        private FlowNodeInfo GetNodeInfo(Type type)
        {
            var info = _nodesInfo.FirstOrDefault(s => s.NodeType == type);
            if (info == null)
                throw new InvalidOperationException($"Unable to find node {type}!");

            return info;
        }

        private FlowNodeInfo<TNode, TResult> AddNodeInternal<TNode, TResult>(bool isFinal, IFlowTaskSource<TNode, TResult> taskSource)
            where TNode : IFlowNode<TResult>
            where TResult : IFlowNodeResult
        {
            // For example, a second node with EmptyNodeResult passes, but a new node whose TResult
            // equals an existing non-Empty result type throws.
            var exists = _nodesInfo.Any(s => s.NodeType == typeof(TNode) ||
                                            (s.ResultType != typeof(EmptyNodeResult) && s.ResultType == typeof(TResult)));
            if (exists)
                throw new InvalidOperationException($"Unable to add node which node type ({typeof(TNode).Name}) " +
                                                    $"or result type ({(typeof(TResult) == typeof(EmptyNodeResult) ? "not applicable" : typeof(TResult).Name)}) is already registered!");

            // The constructor turns the task source's parameters into parent edges.
            var info = new FlowNodeInfo<TNode, TResult>(isFinal, taskSource);
            _nodesInfo.Add(info);
            return info;
        }

        private readonly List<FlowNodeInfo> _nodesInfo;
    }
}
