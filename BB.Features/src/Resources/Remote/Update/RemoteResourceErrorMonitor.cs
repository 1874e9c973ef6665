/*
 * Counts reported errors with one specific code and triggers a resource update when too many
 * arrive within one time window. The constructor subscribes to the error handler and starts a
 * background polling loop, but only when settings enable updates. The event handler increments a
 * shared counter, and the loop compares and clears that counter once per interval. Dispose
 * unsubscribes and cancels the loop through the shared token source.
 */
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Utils;
using Core.Threading;

namespace BB.Features.Resources.Remote.Update
{
    internal sealed class RemoteResourceErrorMonitor : IAuthScopeInitializer, IDisposable
    {
        private readonly IRemoteResourceUpdater _remoteResourceUpdater;

        private readonly IRemoteResourceErrorHandler _errorHandler;

        private readonly ITaskService _taskService;

        private readonly IThreadEnvironment _threadEnvironment;

        private readonly int _errorCountThreshold;

        private readonly TimeSpan _errorInterval;

        private readonly CancellationTokenSource _cancellationTokenSource;

        private int _errorCount;

        public RemoteResourceErrorMonitor(
            IRemoteResourceUpdater remoteResourceUpdater,
            IRemoteResourceErrorHandler errorHandler,
            IRemoteResourceUpdateSettings settings,
            ITaskService taskService,
            IThreadEnvironment threadEnvironment)
        {
            _remoteResourceUpdater = remoteResourceUpdater;
            _errorHandler = errorHandler;
            _taskService = taskService;
            _threadEnvironment = threadEnvironment;
            _errorCountThreshold = settings.ResourceErrorCount;
            _errorInterval = TimeSpan.FromMilliseconds(settings.ResourceErrorIntervalMilliseconds);
            _cancellationTokenSource = new CancellationTokenSource();

            if (settings.UpdateEnabled)
            {
                _errorHandler.ErrorHandled += OnErrorHandled;
                StartPolling(_cancellationTokenSource.Token);
            }
        }

        public void Dispose()
        {
            _errorHandler.ErrorHandled -= OnErrorHandled;

            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }

        /// <summary>
        /// Runs the loop fire-and-forget from the constructor. The filter swallows
        /// OperationCanceledException only when this token was cancelled, which is how Dispose ends
        /// the loop.
        /// </summary>
        private async void StartPolling(CancellationToken cancellationToken)
        {
            try
            {
                await ProcessErrorsAsync(cancellationToken);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
            }
        }

        private async Task ProcessErrorsAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                await _taskService.DelayAsync(_errorInterval, cancellationToken);

                // The comparison is strict. With a threshold of 5, five matching errors in one
                // interval do nothing and six start an update.
                if (_errorCount > _errorCountThreshold && !cancellationToken.IsCancellationRequested)
                {
                    // The update is started on the thread environment's task scheduler.
                    // CancellationToken.None applies only to starting the task; the update itself
                    // receives the loop's token.
                    await Task.Factory.StartNew(
                        () => _remoteResourceUpdater.UpdateResourcesAsync(cancellationToken),
                        CancellationToken.None,
                        TaskCreationOptions.None,
                        _threadEnvironment.TaskScheduler);
                }

                // The counter is cleared whether or not an update ran, so errors never carry over
                // into the next window.
                _errorCount = 0;
            }
        }

        private void OnErrorHandled(ErrorHandling.ErrorReporter.ReportableError error)
        {
            // Only errors with code 15004 are counted. Interlocked.Increment keeps concurrent
            // reports from losing increments.
            if (error.ErrorCode == 15004)
            {
                Interlocked.Increment(ref _errorCount);
            }
        }
    }
}
