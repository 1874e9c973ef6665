/*
 * Runs a set of node instances as a dependency graph, in repeated rounds, until the outer token is
 * canceled or a round ends canceled. The constructor pairs each node with the FlowNodeInfo of its
 * exact runtime type and resolves parent and child edges into one dependency list per node. Each
 * round of StartAsync creates fresh executors that share a linked inner token, wires them to each
 * other, and awaits them all. When a final node finishes successfully it cancels the inner token,
 * which cancels the remaining work and starts a new round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Reels;
using Core.Utils;
using XLog;

namespace BB.Slots.Common.Flow.Graph
{
    internal class ReelsFlowGraph
    {
        public ReelsFlowGraph(
            IReadOnlyList<IFlowNode> nodes,
            IReadOnlyList<FlowNodeInfo> infos)
        {
            _nodes = nodes;
            // First throws if a node has no info of its exact type, and ToDictionary throws if the
            // same node instance appears twice.
            _infos = nodes.ToDictionary(s => s, s => infos.First(i => i.NodeType == s.GetType()));
            _dependencies = new Dictionary<IFlowNode, IReadOnlyList<NodeDependency>>();
            FillDependencies();
        }

        public async Task StartAsync(IApparatus apparatus, CancellationToken outerToken)
        {
            while (true)
            {
                // A new linked source each round lets a final node end one round without canceling
                // the outer token.
                var innerSource = CancellationTokenSource.CreateLinkedTokenSource(outerToken);
                var executors = new List<FlowNodeExecutor>(_nodes.Count);
                foreach (var node in _nodes)
                {
                    // Executors are rebuilt each round because each one's Lazy task can run only
                    // once.
                    var executor = new FlowNodeExecutor(node, apparatus, _infos[node], innerSource.Token);
                    executors.Add(executor);
                }

                foreach (var executor in executors)
                {
                    // FillDependencies gives every node an entry, even an empty one, so every
                    // executor gets SetDependencies before any ResultTask is read.
                    if (_dependencies.TryGetValue(executor.Node, out var nodeDependencies))
                    {
                        var depsCollection = new List<ExecutorDependency>(nodeDependencies.Count);
                        foreach (var dependency in nodeDependencies)
                        {
                            // Dependencies come only from _nodes, so a matching executor always
                            // exists in this round.
                            FlowNodeExecutor depExecutor = null;
                            foreach (var e in executors)
                            {
                                if (e.Node != dependency.Node)
                                    continue;
                                depExecutor = e;
                                break;
                            }

                            depsCollection.Add(new ExecutorDependency(depExecutor, dependency.Predicate));
                        }

                        executor.SetDependencies(depsCollection);
                    }
                }

                try
                {
                    // Reading ResultTask inside RunNodeAsync starts every executor's lazy task.
                    await Task.WhenAll(executors
                        .Select(e => RunNodeAsync(e, innerSource, outerToken))
                    );
                    // The loop stops on outer cancellation, or when a node reports canceled while
                    // the inner token is still live. If a final node succeeded, inner is canceled,
                    // the condition is false, and a new round begins. If nothing was canceled, it
                    // also loops.
                    if (outerToken.IsCancellationRequested
                        || (!innerSource.IsCancellationRequested && executors.Any(e => e.ResultTask.Result.IsCanceled)))
                        break;
                }
                catch (OperationCanceledException) when (outerToken.IsCancellationRequested)
                {
                    break;
                }
                catch (OperationCanceledException) when (innerSource.IsCancellationRequested)
                {
                }
                finally
                {
                    // Each round disposes its own linked source.
                    innerSource.Dispose();
                }
            }
        }

        private static Task RunNodeAsync(FlowNodeExecutor executor, CancellationTokenSource innerSource, CancellationToken outerToken)
        {
            Task result;
            // Final nodes get a continuation that ends the round when they succeed, while ordinary
            // nodes are awaited as they are.
            result = executor.ResetAfterCompletion
                ? RunFinalNodeAsync(executor, innerSource, outerToken)
                : RunOrdinaryNodeAsync(executor);
            return result;
        }

        private static Task RunOrdinaryNodeAsync(FlowNodeExecutor executor)
        {
            return executor.ResultTask;
        }

        private static Task RunFinalNodeAsync(FlowNodeExecutor executor, CancellationTokenSource innerSource, CancellationToken outerToken)
        {
            return executor.ResultTask.ContinueWith(t =>
                {
                    // The Status check comes before t.Result, so a faulted task's exception is not
                    // rethrown here. Skipped, canceled or faulted final nodes leave the round
                    // running.
                    if (!innerSource.IsCancellationRequested && t.Status == TaskStatus.RanToCompletion && t.Result.IsSuccessful)
                        innerSource.Cancel();
                }, outerToken);
        }

        /// <summary>
        /// A node depends on another node when it lists that node's type as a parent, or when the
        /// other node lists this node's type as a child. If A.ExecuteAfter&lt;B&gt;() and
        /// B.ExecuteBefore&lt;A&gt;() are both set, B appears twice in A's list, and both
        /// predicates must pass.
        /// </summary>
        private void FillDependencies()
        {
            foreach (var node in _nodes)
            {
                var ownerType = node.GetType();
                var ownerInfo = _infos[node];

                var dependencies = new List<NodeDependency>();
                foreach (var other in _nodes)
                {
                    if (ownerInfo.ParentDependencies.TryGetValue(other.GetType(), out var dependentPredicate))
                        dependencies.Add(new NodeDependency(other, dependentPredicate));
                    if (_infos[other].ChildDependencies.TryGetValue(ownerType, out var ownerPredicate))
                        dependencies.Add(new NodeDependency(other, ownerPredicate));
                }
                _dependencies[node] = dependencies;
            }
        }

        #region Types
        
        /// <summary>
        /// Binds a concrete node instance to the predicate that its result must pass.
        /// </summary>
        private sealed class NodeDependency
        {
            public readonly IFlowNode Node;
            public readonly Func<IFlowNodeResult, bool> Predicate;

            public NodeDependency(IFlowNode node, Func<IFlowNodeResult, bool> predicate)
            {
                Node = node;
                Predicate = predicate;
            }
        }

        #endregion

        private readonly IReadOnlyList<IFlowNode> _nodes;
        private readonly Dictionary<IFlowNode, FlowNodeInfo> _infos;
        private readonly Dictionary<IFlowNode, IReadOnlyList<NodeDependency>> _dependencies;
    }
}
