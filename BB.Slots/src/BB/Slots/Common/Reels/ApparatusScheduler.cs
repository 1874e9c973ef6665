/*
 * Defers work on an apparatus until it is active. The scheduler tracks the apparatus state through
 * its Activated and Deactivated events. Each schedule call first waits for activation, or goes on
 * at once if the apparatus is already active, and then runs the caller's action or task unless the
 * token was cancelled. Dispose unsubscribes the two tracking handlers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Utils;
using Core;
using Core.Utils;

namespace BB.Slots.Common.Reels
{
    internal class ApparatusScheduler : IApparatusScheduler
    {
        private readonly IApparatus _apparatus;
        /// <summary>
        /// Starts false and changes only from the events, so work scheduled before the first
        /// Activated event waits even if the apparatus was already active at construction.
        /// </summary>
        private bool _isApparatusActive;

        public ApparatusScheduler(IApparatus apparatus)
        {
            _apparatus = apparatus;
            _apparatus.Activated += ApparatusOnActivated;
            _apparatus.Deactivated += ApparatusOnDeactivated;
        }

        private void ApparatusOnActivated()
        {
            _isApparatusActive = true;
        }

        private void ApparatusOnDeactivated()
        {
            _isApparatusActive = false;
        }

        public async Task ScheduleActionAsync(Action<IApparatus> action, CancellationToken token)
        {
            // Cancellation ends the call quietly instead of throwing. The second check catches a
            // cancellation that arrives after the wait has already completed.
            var result = await WaitForActivationAsync(token);
            if (result.IsCancelled || token.IsCancellationRequested)
                return;

            action.Invoke(_apparatus);
        }

        public async Task ScheduleTaskFuncAsync(Func<IApparatus, Task> taskFunc, CancellationToken token)
        {
            var result = await WaitForActivationAsync(token);
            if (result.IsCancelled || token.IsCancellationRequested)
                return;

            await taskFunc.Invoke(_apparatus);
        }

        private Task<IOperationResult> WaitForActivationAsync(CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return Task.FromResult<IOperationResult>(OperationResult.Cancelled);

            if (_isApparatusActive)
                return Task.FromResult<IOperationResult>(OperationResult.Completed);

            return TaskUtils.OperationResultFromEvent(a => _apparatus.Activated += a, a => _apparatus.Activated -= a, token);
        }

        public void Dispose()
        {
            _apparatus.Activated -= ApparatusOnActivated;
            _apparatus.Deactivated -= ApparatusOnDeactivated;
        }
    }
}
