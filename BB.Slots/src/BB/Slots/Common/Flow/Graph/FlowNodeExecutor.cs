/*
 * Runs one graph node once and hands its outcome to the nodes that depend on it. Reading
 * ResultTask for the first time starts RunAsync. RunAsync waits for every dependency executor's
 * ResultTask, then either cancels, skips, or calls the node's task source with parameters picked
 * from the dependency results. Executors wait on each other only through ResultTask, so a whole
 * round runs once each ResultTask has been read. SetDependencies must be called before ResultTask
 * is first read, because GetParametersAsync reads _dependencies.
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
    internal class FlowNodeExecutor
    {
        public FlowNodeExecutor(IFlowNode node, IApparatus apparatus, FlowNodeInfo info, CancellationToken token)
        {
            Node = node;
            _apparatus = apparatus;
            _info = info;

            // Lazy makes sure RunAsync starts at most once, however many dependents read
            // ResultTask, and it captures the round's token here.
            _task = new Lazy<Task<FlowTaskResult<IFlowNodeResult>>>(() => RunAsync(token));
        }

        /// <summary>
        /// A final dependency that finishes without being skipped makes its dependents cancel,
        /// because its success ends the round.
        /// </summary>
        public bool ResetAfterCompletion => _info.IsFinal;

        public IFlowNode Node { get; }
        public Task<FlowTaskResult<IFlowNodeResult>> ResultTask => _task.Value;

        private async Task<FlowTaskResult<IFlowNodeResult>> RunAsync(CancellationToken token)
        {
            var dependencies = await GetParametersAsync(token);
            if (token.IsCancellationRequested || dependencies.IsCanceled)
                return FlowTaskResult<IFlowNodeResult>.Canceled;
            if (dependencies.IsSkipped)
                return FlowTaskResult<IFlowNodeResult>.Skipped;
                
            Log.Info($"Executing {_info.NodeType.Name}...");
            var result = await _info.TaskSource.GetTaskAsync(Node, _apparatus, dependencies.Result, token);
            Log.Info($"{_info.NodeType.Name} has finished.");
            return result;
        }

        public void SetDependencies(IReadOnlyList<ExecutorDependency> dependencies)
        {
            _dependencies = dependencies;
        }

        private async Task<FlowTaskResult<IFlowNodeResult[]>> GetParametersAsync(CancellationToken token)
        {
            // Task.WhenAll keeps input order, so results[i] belongs to _dependencies[i].
            var results = await Task.WhenAll(_dependencies.Select(d => d.Executor.ResultTask)).WithCancellation(token);
            if (token.IsCancellationRequested)
                return FlowTaskResult<IFlowNodeResult[]>.Canceled;
            
            for (int i = 0; i < _dependencies.Count; i++)
            {
                var result = results[i];
                var dependency = _dependencies[i];
                // A skipped dependency passes without a predicate check, and the first failing
                // rule decides the whole outcome.
                if (result.IsCanceled || (!result.IsSkipped && dependency.Executor.ResetAfterCompletion))
                    return FlowTaskResult<IFlowNodeResult[]>.Canceled;
                if (!result.IsSkipped && !dependency.Predicate(result.Result))
                    return FlowTaskResult<IFlowNodeResult[]>.Skipped;
            }

            // Parameters are matched by exact runtime result type, in the task source's Parameters
            // order, with null where nothing matches. For example, Parameters [A, B] and results
            // [B, A] give [A result, B result].
            var parameters = _info.TaskSource.Parameters
                .Select(p => results.Where(r => !r.IsSkipped).Select(r => r.Result).FirstOrDefault(r => r.GetType() == p.ResultType))
                .ToArray();
            return FlowTaskResult<IFlowNodeResult[]>.Success(parameters);
        }
        
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FlowNodeExecutor));

        private readonly IApparatus _apparatus;
        private readonly FlowNodeInfo _info;
        private readonly Lazy<Task<FlowTaskResult<IFlowNodeResult>>> _task;
        
        private IReadOnlyList<ExecutorDependency> _dependencies;
    }
}
