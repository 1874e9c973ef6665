/*
 * Runs actions on a frame pulse and reads their timing. Each start wraps the action in an
 * ActionActivator, hooks the action's Done event to stop the activator and unhook itself, then
 * starts the activator. The async forms also complete a TaskCompletionSource: with true on Done,
 * or false on cancellation. The IControlComponentHolder overloads look actions up by name in
 * ActionsCollection and use the holder's FramePulse. Other helpers read interval durations, add an
 * event wait after an action, and schedule a one-shot timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Utils
{
    public static class ActionUtils
    {
        public static void StartAction(this AbstractAction abstractAction, IFramePulse pulse)
        {
            var actionActivator = new ActionActivator(pulse, abstractAction);
            
            // It is declared as null first so the lambda can refer to itself when it unsubscribes
            // from Done.
            Action actionCallback = null;
            
            actionCallback = () =>
                    {
                        // Action has completed its cycle. Stop activator.
                        actionActivator.Stop();
                        // Remove callback from Done event.
                        abstractAction.Done -= actionCallback;
                        // Stop activator
                        actionActivator.Stop();
                    };
            abstractAction.Done += actionCallback;
            
            // Start animating FramePulse here.
            actionActivator.Start();
        }

        public static Task StartActionAsync(this AbstractAction abstractAction, IFramePulse pulse, CancellationToken cancellationToken = default(CancellationToken))
        {
            // If the token is already cancelled, nothing starts and an already completed task is
            // returned, not a cancelled one.
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.CompletedTask;
            }
            
            var taskSource = new TaskCompletionSource<bool>();
            var actionActivator = new ActionActivator(pulse, abstractAction);

            Action actionCallback = null;

            // On cancellation, the Done handler is removed before the activator stops, and the
            // task then ends with false. TrySetResult does not throw if Done already set a result.
            var registration = cancellationToken.Register(() => 
            { 
                // Remove callback from Done event.
                abstractAction.Done -= actionCallback;
                // Stop activator
                actionActivator.Stop();
                // try to mark task as cancelled if not already done
                taskSource.TrySetResult(false);
            });
            
            // On the Done path, the cancellation registration is disposed so that a later cancel
            // no longer runs, and the task ends with true.
            actionCallback = () =>
                {
                    // Action has completed its cycle. Stop activator.
                    actionActivator.Stop();
                    // Remove cancellation callback from CancellationToken
                    registration.DisposeIfNotNull();
                    // Remove callback from Done event.
                    abstractAction.Done -= actionCallback;
                    // mark task as done
                    taskSource.TrySetResult(true);
                };
            
            abstractAction.Done += actionCallback;
            
            // Start animating FramePulse here.
            actionActivator.Start();

            // The task completes with true after Done, or with false after cancellation.
            return taskSource.Task;
        }

        /// <summary>
        /// The node form the dice meta views call; the action runs on the given pulse.
        /// </summary>
        public static Task StartActionAsync(this AbstractNode node, AbstractAction abstractAction, IFramePulse pulse, CancellationToken cancellationToken = default(CancellationToken)) =>
            abstractAction.StartActionAsync(pulse, cancellationToken);

        public static void StartAction(this IControlComponentHolder controlNode, string action) =>
            controlNode.ActionsCollection[action].StartAction(controlNode.FramePulse);

        public static Task StartActionAsync(this IControlComponentHolder controlNode, string action, CancellationToken cancellationToken = default(CancellationToken)) =>
            controlNode.ActionsCollection[action].StartActionAsync(controlNode.FramePulse, cancellationToken);

        public static Task StartActionAsync(this IControlComponentHolder controlNode, AbstractAction abstractAction, CancellationToken cancellationToken = default(CancellationToken)) =>
            abstractAction.StartActionAsync(controlNode.FramePulse, cancellationToken);

        /// <summary>
        /// The cast fails for an action that is not an interval action; the overload below falls
        /// back to a default instead.
        /// </summary>
        public static float FindActionDuration(this IControlComponentHolder controlNode, string action) =>
            ((AbstractIntervalAction) controlNode.ActionsCollection[action]).DurationInMilliseconds;

        /// <summary>
        /// A null holder, an unknown name or an action that is not an interval action all return
        /// defaultDuration.
        /// </summary>
        public static float FindActionDuration(this IControlComponentHolder controlNode, string action, Int32 defaultDuration)
        {
            if (controlNode == null || !controlNode.ActionsCollection.ContainsKey(action))
                return defaultDuration;

            if (controlNode.ActionsCollection[action] is AbstractIntervalAction abstractIntervalAction)
                return abstractIntervalAction.DurationInMilliseconds;
            
            return defaultDuration;
        }

        /// <summary>
        /// Builds a sequence: subscribe to the event, run the action, wait on the WaitAction, then
        /// dispose the handler. Subscribing before the action runs means an event raised while it
        /// runs is still caught; the handler only sets Skip on the wait.
        /// </summary>
        public static AbstractAction AppendEventAwaitingToAction(this AbstractAction action, ContainerNode eventProducer, string eventName)
        {
            var waitUntilEventIsRaised = new WaitAction();

            IDisposable eventHandlerDisposer = null;

            return new Sequence
            (
                new FuncAction(() => eventHandlerDisposer = eventProducer.AddEventHandlerAndThenRemove(eventName, e => { waitUntilEventIsRaised.Skip = true;}), true),
                action,
                waitUntilEventIsRaised, 
                new FuncAction(() =>
                               {
                                   eventHandlerDisposer.DisposeIfNotNull();
                                   // Skip is reset so that a later run of this sequence waits for
                                   // the event again.
                                   waitUntilEventIsRaised.Skip = false;
                               }, true)
            );
        }

        /// <summary>
        /// A time-out on the pulse: calls the callback once after timeOutMs. Ending the returned
        /// action before then cancels the call (the wait rack's tip timer restarts it so).
        /// </summary>
        public static AbstractIntervalAction StartTimeOutAction(Action callback, float timeOutMs, IFramePulse pulse)
        {
            // An empty interval of timeOutMs, followed by the callback. The action starts at once
            // and is returned so the caller can end it early.
            var action = new Sequence(new EmptyIntervalAction(timeOutMs), new FuncAction(callback, true));
            action.StartAction(pulse);
            return action;
        }
    }
}
