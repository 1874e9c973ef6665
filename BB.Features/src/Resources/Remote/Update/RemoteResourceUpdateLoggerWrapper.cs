/*
 * Runs one resource update under the synchronization context's update lock, waiting up to the
 * configured timeout for it. It reports the start, success or timeout to the log and the event
 * stream. The caller's action runs only when the lock is acquired and the token is not yet
 * cancelled. The finally block decides whether to release. A single stopwatch, started before the
 * wait, times both the wait and the whole update.
 */
using System;
using System.Diagnostics;
using System.Threading;
using XLog;

namespace BB.Features.Resources.Remote.Update
{
    /// <inheritdoc />
    internal sealed class RemoteResourceUpdateLoggerWrapper : IRemoteResourceUpdateLoggerWrapper
    {
        #region Logging

        private static readonly Logger Log = LogManager.Default.GetLogger("RemoteResourceUpdateLoggerWrapper");

        #endregion

        #region Data

        /// <summary>
        /// Provides the update lock that this wrapper takes and releases around the action.
        /// </summary>
        private readonly IRemoteResourceSynchronizationContext _context;
        private readonly IRemoteResourceUpdateSettings _settings;
        private readonly global::EventStream.IEventStream _eventStream;

        #endregion

        #region Ctor

        public RemoteResourceUpdateLoggerWrapper(
            IRemoteResourceSynchronizationContext context,
            IRemoteResourceUpdateSettings settings,
            global::EventStream.IEventStream eventStream)
        {
            _context = context;
            _settings = settings;
            _eventStream = eventStream;
        }

        #endregion

        #region Interface

        /// <inheritdoc />
        public void UpdateResources(Action updateAction, CancellationToken cancellationToken)
        {
            // Returning here skips the start event and never touches the lock.
            if (cancellationToken.IsCancellationRequested) return;

            LogUpdateStarted();

            // The flag is set before updateAction runs, so an exception from the action still
            // reaches the finally block with the lock marked as held.
            var lockAcquired = false;
            try
            {
                Log.Info("Waiting for resource update lock");
                var lockStopwatch = Stopwatch.StartNew();
                // A false result is treated as a timeout. The wait limit comes straight from
                // settings.
                lockAcquired = _context.BeginUpdateResources(_settings.UpdateWaitTimeoutMilliseconds);
                if (lockAcquired)
                {
                    // Returning here still releases the lock in finally, because lockAcquired is
                    // already true.
                    if (cancellationToken.IsCancellationRequested) return;
                    // This captures only the time spent waiting for the lock.
                    var updateStartDuration = lockStopwatch.Elapsed;
                    updateAction();
                    // The first argument is the total time including the wait. Example: a 200 ms
                    // wait and a 300 ms action log an update of 500 ms and a lock wait of 200 ms.
                    LogUpdateSucceeded(lockStopwatch.Elapsed, updateStartDuration);
                }
                else
                    LogUpdateTimedOut(lockStopwatch.Elapsed);
            }
            finally
            {
                const string message = "Exited resource update lock";
                // The lock is always released once acquired; otherwise it is released only when the
                // token is not cancelled, including on the timed-out path where BeginUpdateResources
                // returned false.
                if (lockAcquired || !cancellationToken.IsCancellationRequested)
                {
                    _context.EndUpdateResources();
                    Log.Info(message);
                }
            }
        }

        #endregion

        #region Log

        private void LogUpdateStarted()
        {
            // SendAsync is not awaited. The event goes out before the lock wait, so it is sent
            // even when the update later times out.
            _eventStream.SendAsync(GeneratedEvents.ASSET_MAP_UPDATING());
            Log.Info("Started resource update, awaiting for the lock to free");
        }

        private void LogUpdateSucceeded(TimeSpan updateDuration, TimeSpan lockWaitDuration)
        {
            // Both durations are truncated to whole milliseconds. For example, 1500.9 ms becomes
            // 1500.
            _eventStream.SendAsync(GeneratedEvents.ASSET_MAP_UPDATED((long) updateDuration.TotalMilliseconds,
                (long) lockWaitDuration.TotalMilliseconds));
            // The "g" format is the general short TimeSpan form; 1.5 seconds prints as 0:00:01.5.
            var updateDurationText = updateDuration.ToString("g");
            var lockWaitDurationText = lockWaitDuration.ToString("g");
            var message = $"Finished resource update in '{updateDurationText}'. "
                          + $"Awaiting for the lock took '{lockWaitDurationText}'.";
            Log.Info(message);
        }

        private void LogUpdateTimedOut(TimeSpan lockWaitDuration)
        {
            _eventStream.SendAsync(
                GeneratedEvents.ASSET_MAP_UPDATE_TIMEOUT((long) lockWaitDuration.TotalMilliseconds));
            var lockWaitDurationText = lockWaitDuration.ToString("g");
            var message = $"Resource update has timed out in '{lockWaitDurationText}'";
            Log.Warn(message);
        }

        #endregion
    }
}
