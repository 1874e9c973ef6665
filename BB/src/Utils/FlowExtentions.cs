/*
 * Adds conditional and grouped steps to a Flow. Overloads taking a bool decide while the flow is
 * built, either adding the step or returning the flow unchanged. Overloads taking a Func<bool>
 * always add a step and test the condition each time it runs. Task-list steps finish when every
 * task from the factory has finished.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Component = Monosyne.Component;

namespace BB.Utils
{
    public static class FlowExtentions
    {
        public static Flow WithTask(this Flow @this, Func<Task> task, bool condition, string name = default)
        {
            return condition
                ? @this.WithTask(task, name)
                : @this;
        }

        public static Flow WithTask(this Flow @this, Func<Task> task, Func<bool> runtimeCondition, string name = null)
        {
            // A false runtime condition makes the step end at once with Task.CompletedTask.
            return @this.WithTask(() => runtimeCondition() ? task() : Task.CompletedTask, name);
        }

        public static Flow WithTasks(this Flow @this, Func<IEnumerable<Task>> tasks, string name = default)
        {
            // tasks() is called only when the step runs, so the tasks are created then, not when
            // the flow is built.
            return @this.WithTask(() => Task.WhenAll(tasks()), name);
        }

        public static Flow WithTasks(this Flow @this, Func<IEnumerable<Task>> tasks, bool condition, string name = null)
        {
            return @this.WithTask(() => Task.WhenAll(tasks()), condition, name);
        }

        public static Flow WithVoid(this Flow @this, Action action, bool condition, string name = default)
        {
            return condition
                ? @this.WithVoid(action, name)
                : @this;
        }

        public static Flow WithVoid(this Flow @this, Action action, Func<bool> runtimeCondition, string name = default)
        {
            return @this.WithVoid(() =>
            {
                if (runtimeCondition())
                    action();
            }, name);
        }

        public static Flow WithFlow(this Flow @this, Flow flow, bool condition, string name = default)
        {
            return condition
                ? @this.WithFlow(flow, name)
                : @this;
        }

        public static Flow WithAction(this Flow flow, Func<AbstractAction> actionGetter, IFramePulse framePulse, CancellationToken stopToken)
        {
            // actionGetter is called when the step runs, so a new action can be supplied each
            // time. framePulse and stopToken are passed on to ActionUtils.StartActionAsync.
            return flow.WithTask(() => ActionUtils.StartActionAsync(actionGetter(), framePulse, stopToken));
        }

        /// <summary>
        /// The form BB.Bingo's coloring summary runs a step of its own by (an async step under a
        /// condition): the same as WithTask with a condition.
        /// </summary>
        public static Flow WithAction(this Flow flow, Func<Task> action, bool condition, string name = default)
        {
            return flow.WithTask(action, condition, name);
        }
    }
}
