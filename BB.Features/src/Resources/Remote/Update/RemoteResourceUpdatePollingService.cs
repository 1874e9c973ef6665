/*
 * Calls the resource updater repeatedly, pausing for an interval set in settings, in a
 * fire-and-forget loop. Start begins the loop, and Dispose stops it through a shared cancellation
 * source. A failure in one cycle is swallowed so polling continues, and cancellation ends the loop
 * quietly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Utils;

namespace BB.Features.Resources.Remote.Update
{
    /// <inheritdoc />
    internal sealed class RemoteResourceUpdatePollingService : IRemoteResourceUpdatePollingService
    {
        #region Data

        private readonly IRemoteResourceUpdater _remoteResourceUpdater;
        private readonly ITaskService _taskService;
        private readonly TimeSpan _pollingInterval;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly bool _updateEnabled;

        #endregion

        #region Ctor

        public RemoteResourceUpdatePollingService(
            IRemoteResourceUpdater remoteResourceUpdater,
            IRemoteResourceUpdateSettings settings,
            ITaskService taskService)
        {
            _remoteResourceUpdater = remoteResourceUpdater;
            _taskService = taskService;
            // The interval is read once. For example, 30000 means a 30-second pause after each
            // cycle finishes, so cycles do not start on a fixed period.
            _pollingInterval = TimeSpan.FromMilliseconds(settings.PollingIntervalMilliseconds);
            _updateEnabled = settings.UpdateEnabled;
            // Owned by this service. The same token feeds every loop that Start launches.
            _cancellationTokenSource = new CancellationTokenSource();
        }

        #endregion

        #region Interface

        /// <inheritdoc />
        public void Start()
        {
            // When updates are disabled, Start does nothing. Each call while enabled launches
            // another loop on the same token.
            if (_updateEnabled)
                StartPolling(_cancellationTokenSource.Token);
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // Cancelling first lets a pending delay or update end with OperationCanceledException.
            // StartPolling then swallows it, because the token is cancelled.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// async void so Start can return at once; cancellation is swallowed here, while a failed
        /// update cycle is handled inside PollAsync so polling continues.
        /// </summary>
        private async void StartPolling(CancellationToken cancellationToken)
        {
            try
            {
                await PollAsync(cancellationToken);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // Ignored
            }
        }

        private async Task PollAsync(CancellationToken cancellationToken)
        {
            // The loop exits only through cancellation. Any other exception is swallowed inside
            // the loop.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await _remoteResourceUpdater.UpdateResourcesAsync(cancellationToken);
                }
                catch (Exception ex) when (!(ex is OperationCanceledException && cancellationToken.IsCancellationRequested))
                {
                    // A failed cycle is retried after the interval.
                }
                // Once the token is cancelled, the delay is skipped so the while check exits at
                // once.
                if (!cancellationToken.IsCancellationRequested)
                    await _taskService.DelayAsync(_pollingInterval, cancellationToken);
            }
        }

        #endregion
    }
}
