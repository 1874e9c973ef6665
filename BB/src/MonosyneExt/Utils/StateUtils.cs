/*
 * Extension helpers over a holder's state machine. Lookups go through GetStateById, which throws
 * InvalidStateException listing the state tree when the machine or state is missing; the Safe
 * variants check first and do nothing instead. Switching sends a ParamEvent carrying the state id.
 * The async and action forms wait on the target's enter action through its Beginning or Done
 * events, through EnterActionDone, or for a delay equal to its declared duration.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BB.MonosyneExt.Actions;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Utils
{
    public static class StateUtils
    {
        public const string ExceptionMessageIndents = "----";

        public static bool HasState(this IControlComponentHolder holder, string state)
        {
            // Unlike the other checks, this never throws: having no machine or no such state both
            // give false.
            return holder.StateMachine != null && holder.StateMachine.FindStateById(state) != null;
        }

        public static bool InState(this IControlComponentHolder holder, string stateId)
        {
            // Called only to validate the id; an unknown id throws rather than returning false.
            GetStateById(holder, stateId);
            return holder.StateMachine.GetActiveStates().Any(s => s.Id == stateId);
        }

        public static bool InState(this IControlComponentHolder holder, params string[] stateIds)
        {
            // Every id is validated before the check, so one unknown id throws even if another
            // listed state is active.
            stateIds.ForEach(stateId => GetStateById(holder, stateId));
            return holder.StateMachine.GetActiveStates().Any(s => stateIds.Contains(s.Id));
        }

        public static void ToState(this IControlComponentHolder holder, string stateId)
        {
            GetStateById(holder, stateId);
            holder.StateMachine.SendEvent(new ParamEvent<string>(stateId));
        }

        public static void ToState(this IControlComponentHolder holder, string state, params object[] args)
        {
            // The id is built with string.Format, e.g. "Level{0}" with 3 targets Level3.
            holder.ToState(string.Format(state, args));
        }

        public static void ToStateSafe(this IControlComponentHolder holder, string state)
        {
            // A null holder or an unknown state is ignored silently; through HasState, a missing
            // state machine also counts as unknown.
            if (holder == null) return;
            if (holder.HasState(state))
                holder.ToState(state);
        }

        public static Task WaitForStateAsync(this IControlComponentHolder holder, string stateId,
                                             WaitForStateCondition condition = WaitForStateCondition.Done)
        {
            var toState = GetStateById(holder, stateId);
            if (condition == WaitForStateCondition.Exit)
                return WaitForStateExitAsync(toState);

            // Looked up again with the same id; the waits below hang on its enter action.
            var toStateMachine = holder.StateMachine.FindStateById(stateId);
            if (condition == WaitForStateCondition.CurrentStateEnd)
            {
                // Only a run of the enter action going on now is waited for.
                var enterAction = toStateMachine.EnterAction;
                if (enterAction == null || !enterAction.IsStarted || enterAction.IsDone)
                    return Task.CompletedTask;
                condition = WaitForStateCondition.Done;
            }
            else if (condition == WaitForStateCondition.BecameIfIs)
            {
                // An active state is waited for again: its next enter action's end.
                condition = WaitForStateCondition.Done;
            }
            else
            {
                // Done and Beginning complete at once when the target, or one of its direct
                // children, is already active; deeper descendants are not checked.
                foreach (var state in holder.StateMachine.GetActiveStates())
                {
                    if (state == toState)
                        return Task.CompletedTask;

                    foreach (var child in toState.Children)
                        if (child == state)
                            return Task.CompletedTask;
                }
            }

            var taskSource = new TaskCompletionSource<Unit>();

            if (toStateMachine.EnterAction != null)
            {
                // Declared before the lambda so the lambda can call it; the switch assigns it
                // right after subscribing, before any later raise runs the lambda.
                Action unsubscribe = null;
                var lambda = new Action(() =>
                    {
                        // Unsubscribing first means a second raise cannot reach the lambda and set
                        // the result twice, which TaskCompletionSource would reject with an
                        // exception.
                        unsubscribe();
                        taskSource.SetResult(Unit.Nothing);
                    });

                switch (condition)
                {
                    case WaitForStateCondition.Beginning:
                        toStateMachine.EnterAction.Beginning += lambda;
                        unsubscribe = () => toStateMachine.EnterAction.Beginning -= lambda;
                        break;
                    case WaitForStateCondition.Done:
                        toStateMachine.EnterAction.Done += lambda;
                        unsubscribe = () => toStateMachine.EnterAction.Done -= lambda;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(condition), condition, null);
                }
            }
            else
            {
                // With no enter action there is nothing to wait on, so the task is already
                // complete.
                taskSource.SetResult(Unit.Nothing);
            }

            return taskSource.Task;
        }

        /// <summary>
        /// Completes once the state is left, and at once when it is not active.
        /// </summary>
        private static Task WaitForStateExitAsync(AbstractState state)
        {
            if (!state.IsActive)
                return Task.CompletedTask;

            var taskSource = new TaskCompletionSource<Unit>();
            Action lambda = null;
            // The handler removes itself before completing, so it runs once even if Exited is
            // raised again.
            lambda = () =>
                {
                    state.Exited -= lambda;
                    taskSource.SetResult(Unit.Nothing);
                };
            state.Exited += lambda;
            return taskSource.Task;
        }

        public static Task ToStateAsync(this IControlComponentHolder holder, string stateId, string stateIdFrom = null)
        {
            var toState = GetStateById(holder, stateId);

            // With a from state, nothing happens unless that state is active; an unknown from id
            // finds no state and also ends here.
            if (stateIdFrom != null)
            {
                var fromState = holder.StateMachine.FindStateById(stateIdFrom);
                if (!holder.StateMachine.GetActiveStates().Contains(fromState))
                    return Task.CompletedTask;
            }

            // An already active target is neither re-entered nor waited for.
            if (holder.StateMachine.GetActiveStates().Contains(toState))
                return Task.CompletedTask;

            // A target with no enter action returns here before ToState is called.
            if (toState.EnterAction == null)
                return Task.CompletedTask;

            var taskSource = new TaskCompletionSource<Unit>();

            Action lambda = null;
            lambda = () =>
                {
                    toState.EnterAction.Done -= lambda;
                    taskSource.SetResult(Unit.Nothing);
                };

            // Subscribed before ToState, so a Done raised during the switch itself still completes
            // the task.
            toState.EnterAction.Done += lambda;
            holder.ToState(stateId);
            return taskSource.Task;
        }

        public static Task ToStateAsync(this IControlComponentHolder holder, string state, params object[] args)
        {
            return holder.ToStateAsync(string.Format(state, args));
        }

        public static Task ToStateAsync(this IControlComponentHolder holder, string state,
                                        System.Threading.CancellationToken stopToken)
        {
            // Runs the ChangeStateAndWait sequence on the holder's frame pulse, so the wait
            // follows the declared duration rather than the enter action's Done; the token is
            // handed to ActionUtils.
            return ActionUtils.StartActionAsync(holder.ChangeStateAndWait(state), holder.FramePulse, stopToken);
        }

        public static Task ToStateSafeAsync(this IControlComponentHolder holder, string state)
        {
            // A null holder or an unknown state gives a completed task instead of throwing.
            if (holder != null && holder.HasState(state))
                return holder.ToStateAsync(state);

            return TaskUtils.CompletedTask;
        }

        public static void ToWidgetState(this WidgetNode widgetNode, WidgetState widgetState)
        {
            if (widgetNode.StateMachine == null)
                throw new InvalidStateException($"State machine of node '{GetId(widgetNode)}' is empty!");

            // Widget states are sent as a StateChanged signal carrying the enum's int value rather
            // than as a state id.
            widgetNode.StateMachine.SendEvent(new SignalEvent<int>(widgetNode, "StateChanged",
                                                                   (int) widgetState));
        }

        public static AbstractIntervalAction ChangeStateAndWait(this IControlComponentHolder holder, string stateId)
        {
            var toState = GetStateById(holder, stateId);

            // The first action switches state at once; the second waits for the enter action's
            // declared duration in milliseconds, e.g. 300 for a 300 ms enter action and 0 when
            // there is none.
            var sequence = new SequenceInterval(
                new AbstractIntervalAction[]
                    {
                        new FuncIntervalAction(() => holder.ToState(stateId), true),
                        new EmptyIntervalAction(toState.EnterAction?.DurationInMilliseconds ?? 0)
                    });

            return sequence;
        }

        public static AbstractAction GetActionToChangeStateAndWait(this IControlComponentHolder holder, string stateId)
        {
            var (toState, waitAction) = holder.GetChangeStateAndWaitActions(stateId);
            // With no enter action there is nothing to wait for, so the call returns EmptyAction
            // alone.
            if (toState == EmptyAction.Instance)
                return EmptyAction.Instance;

            // Both run together; the wait action's Skip flag is set when the state's
            // EnterActionDone fires.
            var parallel = new Parallel(new[] {toState, waitAction});
            return parallel;
        }

        public static (AbstractAction, AbstractAction) GetChangeStateAndWaitActions(
            this IControlComponentHolder holder, string state)
        {
            var toState = GetStateById(holder, state);
            if (toState.EnterAction == null)
                return (EmptyAction.Instance, EmptyAction.Instance);

            var waitAction = new WaitAction();

            // Subscribing happens when the action runs, not when it is built, and before ToState,
            // so a done event raised during the switch is still seen.
            var toStateAction = new FuncAction(() =>
                {
                    // A local function, so it can remove itself by name, which makes each run
                    // handle EnterActionDone once.
                    void HandleToStateActionFinished()
                    {
                        toState.EnterActionDone -= HandleToStateActionFinished;
                        waitAction.Skip = true;
                    }

                    toState.EnterActionDone += HandleToStateActionFinished;
                    holder.ToState(state);
                }, true);

            return (toStateAction, waitAction);
        }

        public static float FindStateDuration(this IControlComponentHolder holder, string stateId)
        {
            // Gives the duration in milliseconds; a state without an enter action lasts none.
            return GetStateById(holder, stateId).EnterAction?.DurationInMilliseconds ?? 0;
        }

        private static AbstractState GetStateById(this IControlComponentHolder holder, string stateId)
        {
            // Both failures throw InvalidStateException; the not-found text also lists the
            // available states.
            if (holder.StateMachine == null)
                throw new InvalidStateException($"State machine of node '{GetId(holder)}' is empty!");

            var state = holder.StateMachine.FindStateById(stateId);
            if (state == null)
                throw new InvalidStateException(GetStateNotFoundExceptionText(holder, stateId));
            return state;
        }

        private static string GetId(this IControlComponentHolder holder)
        {
            return (holder as AbstractNode)?.Id;
        }

        private static string GetStateNotFoundExceptionText(IControlComponentHolder holder, string stateId)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine($"State '{stateId}' of node '{GetId(holder)}' was not found!");
            stringBuilder.AppendLine("Availible states for this node:");
            // Starts at the machine itself at level 1: e.g. a root Main with child Idle lists
            // ----Main, then --------Idle.
            AppendStatesHierarchically(stringBuilder, holder.StateMachine, 1);

            return stringBuilder.ToString();
        }

        private static void AppendStatesHierarchically(StringBuilder stringBuilder, AbstractState state, int level)
        {
            // Depth-first: each state prints on its own line before its children, with one extra
            // indent per level.
            if (state == null)
                return;

            AppendIndents(stringBuilder, level);
            stringBuilder.AppendLine(state.Id);

            foreach (var childState in state.Children)
            {
                AppendStatesHierarchically(stringBuilder, childState, level + 1);
            }
        }

        private static void AppendIndents(StringBuilder stringBuilder, int level)
        {
            for (int i = 0; i < level; i++)
            {
                stringBuilder.Append(ExceptionMessageIndents);
            }
        }
    }
}
