/*
 * A lifecycle unit built from optional plain actions: each phase runs its action synchronously,
 * then fires the matching event and returns that event's task. The cancellation token is accepted
 * but never consulted. An action that throws prevents the event from firing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using AsyncEvent = Facebook.Common.AsyncEvent;

namespace BB.Flows.Units
{
    public class LifecycleUnitSource : ILifecycleUnit
    {
        private readonly Action _startAction;
        private readonly Action _playAction;
        private readonly Action _finishAction;

        public AsyncEvent Started { get; } = new AsyncEvent();
        public AsyncEvent Played { get; } = new AsyncEvent();
        public AsyncEvent Finished { get; } = new AsyncEvent();

        /// <summary>
        /// Any action left null makes that phase only fire its event.
        /// </summary>
        public LifecycleUnitSource(Action startAction = null, Action playAction = null, Action finishAction = null)
        {
            _startAction = startAction;
            _playAction = playAction;
            _finishAction = finishAction;
        }

        public Task StartAsync(CancellationToken token)
        {
            _startAction?.Invoke();
            return Started.Fire();
        }

        public Task PlayAsync(CancellationToken token)
        {
            _playAction?.Invoke();
            return Played.Fire();
        }

        public Task FinishAsync(CancellationToken token)
        {
            _finishAction?.Invoke();
            return Finished.Fire();
        }
    }
}
