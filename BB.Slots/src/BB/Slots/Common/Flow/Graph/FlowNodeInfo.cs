/*
 * Describes one registered node type: its result type, whether it is final, its task source, and
 * two predicate maps keyed by node type. Parent dependencies are the nodes this one waits for.
 * Child dependencies are the nodes that wait for this one. The generic subclass seeds parents from
 * the task source's parameters, and its fluent ExecuteBefore and ExecuteAfter add more edges.
 * Typed predicates are wrapped so that they also require a completed result. ReelsFlowGraph later
 * merges both maps into one dependency list per node instance.
 */
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Graph
{
    internal class FlowNodeInfo
    {
        protected FlowNodeInfo(Type nodeType, Type resultType)
        {
            NodeType = nodeType;
            ResultType = resultType;
            // Keyed by node type, so there is one predicate per related type.
            _parentDependencies = new Dictionary<Type, Func<IFlowNodeResult, bool>>();
            _childDependencies = new Dictionary<Type, Func<IFlowNodeResult, bool>>();
            IsFinal = false;
        }

        public bool IsFinal { get; protected set; }

        public Type NodeType { get; }
        public Type ResultType { get; }
        
        public IReadOnlyDictionary<Type, Func<IFlowNodeResult, bool>> ChildDependencies => _childDependencies;
        public IReadOnlyDictionary<Type, Func<IFlowNodeResult, bool>> ParentDependencies => _parentDependencies;
        public IFlowTaskSource TaskSource { get; protected set; }

        public void AddParentDependency(Type type, Func<IFlowNodeResult, bool> predicate)
        {
            // Dictionary.Add throws if the type is already present, for example ExecuteAfter on a
            // type that is already a task-source parameter.
            _parentDependencies.Add(type, predicate);
        }

        public void RemoveParentDependency(Type type)
        {
            // Removing a type that is absent does nothing, so the builder can call this on every
            // info.
            _parentDependencies.Remove(type);
        }
        
        public void AddChildDependency(Type type, Func<IFlowNodeResult, bool> predicate)
        {
            _childDependencies.Add(type, predicate);
        }
        
        public void RemoveChildDependency(Type type)
        {
            _childDependencies.Remove(type);
        }

        private readonly Dictionary<Type, Func<IFlowNodeResult, bool>> _parentDependencies;
        private readonly Dictionary<Type, Func<IFlowNodeResult, bool>> _childDependencies;
    }

    internal class FlowNodeInfo<TNode, TResult> : FlowNodeInfo
        where TNode : IFlowNode<TResult>
        where TResult : IFlowNodeResult
    {
        public FlowNodeInfo(bool isFinal, IFlowTaskSource<TNode, TResult> taskSource)
            : base(typeof(TNode), typeof(TResult))
        {
            IsFinal = isFinal;
            TaskSource = taskSource;
            // Each task input becomes a parent edge; the Func<object, bool> predicate is accepted
            // here through delegate contravariance.
            foreach (var parameter in taskSource.Parameters)
                AddParentDependency(parameter.NodeType, parameter.Predicate);
        }

        /// <summary>
        /// The edge is stored on this node as a child dependency keyed by TTarget, and TTarget's
        /// executor runs the predicate on this node's TResult.
        /// </summary>
        public FlowNodeInfo<TNode, TResult> ExecuteBefore<TTarget>(Func<TResult, bool> predicate = null)
            where TTarget : IFlowNode
        {
            AddChildDependency(typeof(TTarget), WrapPredicate(predicate));
            return this;
        }

        public FlowNodeInfo<TNode, TResult> ExecuteAfter<TDependency>()
            where TDependency : IFlowNode
        {
            // This accepts any result with no completion check; the executor still rejects
            // canceled parents on its own.
            AddParentDependency(typeof(TDependency), result => true);
            return this;
        }

        public FlowNodeInfo<TNode, TResult> ExecuteAfter<TDependency, TInput>(Func<TInput, bool> predicate)
            where TDependency : IFlowNode<TInput>
            where TInput : IFlowNodeResult
        {
            AddParentDependency(typeof(TDependency), WrapPredicate(predicate));
            return this;
        }

        /// <summary>
        /// A null predicate becomes a completion-only check.
        /// </summary>
        private static Func<IFlowNodeResult, bool> WrapPredicate<TInput>(Func<TInput, bool> predicate)
            where TInput : IFlowNodeResult
        {
            return predicate == null
                ? WrapCompletionCheck<TInput>(result => true)
                : WrapCompletionCheck(predicate);
        }

        private static Func<IFlowNodeResult, bool> WrapCompletionCheck<TInput>(Func<TInput, bool> predicate)
            where TInput : IFlowNodeResult
        {
            return result =>
            {
                // This throws InvalidCastException if the result is not a TInput.
                var casted = (TInput)result;
                return casted.IsCompleted() && predicate(casted);
            };
        }
    }
}
