/*
 * Queues flow steps with their priorities and turns them into a Flow wrapped as read-only. Each
 * step holds either a task delegate or an overlap-unit factory. Build sorts the queue and makes
 * each task step a flow task. It folds each run of adjacent unit steps into one task that builds
 * the units and executes them as a single OverlapContainerLifecycleUnit through
 * ILifecycleUnitInvokeCommand. The delegates run only when the flow runs, with the context and
 * token given to Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Flows.Units;
using Core.Utils;

namespace BB.Flows
{
    /// <summary>
    /// Collects the units of a flow with their priorities. Build runs them in priority order (units of
    /// one priority in the order they were added); neighbouring overlap units run as one container
    /// whose phases overlap, through the invoke command. Build takes the units it has collected, so the
    /// builder starts empty for the next flow (callers queue their steps again for each flow).
    /// </summary>
    public class FlowBuilder<TFlowContext, TPriority> : IFlowBuilder<TFlowContext, TPriority>
    {
        private readonly ILifecycleUnitInvokeCommand _invokeCommand;
        private readonly List<Step> _steps = new List<Step>();

        public FlowBuilder(ILifecycleUnitInvokeCommand invokeCommand)
        {
            _invokeCommand = invokeCommand;
        }

        public IFlowBuilder<TFlowContext, TPriority> WithVoid(Action<TFlowContext, CancellationToken> action, TPriority priority, string name = null)
        {
            // The synchronous action is wrapped to return a completed task, so an exception it
            // throws leaves the lambda directly rather than as a faulted task.
            return Add(new Step(priority, name, (context, token) =>
            {
                action(context, token);
                return Task.CompletedTask;
            }, null));
        }

        public IFlowBuilder<TFlowContext, TPriority> WithTask(Func<TFlowContext, CancellationToken, Task> action, TPriority priority, string name = null)
        {
            return Add(new Step(priority, name, action, null));
        }

        public IFlowBuilder<TFlowContext, TPriority> WithOverlapUnit(Func<TFlowContext, CancellationToken, ILifecycleUnit> action, TPriority priority, string name = null)
        {
            return Add(new Step(priority, name, null, action));
        }

        public IReadOnlyFlow Build(string name, TFlowContext context, CancellationToken token)
        {
            // The sort key is priority, then insertion index, so equal priorities keep the order
            // they were added in. Example: A(1, task), B(0, unit), C(0, unit) and D(2, unit) order
            // as B, C, A, D. That builds three flow tasks: a container of B and C named B, task A,
            // then a container of D alone.
            var ordered = _steps
                .Select((step, index) => (step, index))
                .OrderBy(x => x.step.Priority, Comparer<TPriority>.Default)
                .ThenBy(x => x.index)
                .Select(x => x.step)
                .ToList();
            // Clearing before building lets the same builder collect the next flow while this one
            // runs from its own ordered copy.
            _steps.Clear();

            var flow = new Flow(token, name);
            for (var i = 0; i < ordered.Count; i++)
            {
                var step = ordered[i];
                if (step.Unit == null)
                {
                    flow.WithTask(() => step.Task(context, token), step.Name);
                    continue;
                }

                var units = new List<Func<TFlowContext, CancellationToken, ILifecycleUnit>>();
                // Takes every consecutive unit step; a task step or the end of the list stops the
                // run.
                for (; i < ordered.Count && ordered[i].Unit != null; i++)
                {
                    units.Add(ordered[i].Unit);
                }
                // Steps back one, because the outer loop's increment would otherwise skip the step
                // that ended the run.
                i--;

                // The unit factories are called only when this task runs, and the container takes
                // the name of the first unit step in the run.
                flow.WithTask(() => _invokeCommand.ExecuteAsync(
                    new OverlapContainerLifecycleUnit(units.Select(unit => unit(context, token)).ToList()), token), step.Name);
            }

            return new ReadOnlyFlow(flow);
        }

        private IFlowBuilder<TFlowContext, TPriority> Add(Step step)
        {
            _steps.Add(step);
            return this;
        }

        /// <summary>
        /// Exactly one of Task and Unit is set, and a null Unit marks a plain task step.
        /// </summary>
        private class Step
        {
            public Step(TPriority priority, string name, Func<TFlowContext, CancellationToken, Task> task, Func<TFlowContext, CancellationToken, ILifecycleUnit> unit)
            {
                Priority = priority;
                Name = name;
                Task = task;
                Unit = unit;
            }

            public TPriority Priority { get; }
            public string Name { get; }
            public Func<TFlowContext, CancellationToken, Task> Task { get; }
            public Func<TFlowContext, CancellationToken, ILifecycleUnit> Unit { get; }
        }
    }
}
