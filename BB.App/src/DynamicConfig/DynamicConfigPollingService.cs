/*
 * Reloads the dynamic config at intervals while updating is enabled: it waits the configured
 * interval, calls the updater, and repeats until its token source is cancelled. Polling starts
 * from the constructor. Whenever the update settings raise Updated, it restarts by cancelling the
 * old loop and starting a new one with a fresh token source and the current interval. Dispose
 * unsubscribes and cancels the running loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Composition.Infra;
using BB.Features.Utils;

namespace BB.App.DynamicConfig
{
    public class DynamicConfigPollingService : IAuthScopeInitializer, IDisposable
    {
        private readonly IDynamicConfigUpdater _updater;
        private readonly ITaskService _taskService;
        private readonly IDynamicConfigUpdateSettings _updateSettings;

        /// <summary>
        /// Replaced on each settings change; each loop holds only the token it started with, so
        /// cancelling this source stops exactly that loop.
        /// </summary>
        private CancellationTokenSource _stopPollingTokenSource;
        private TimeSpan _pollingInterval;

        public DynamicConfigPollingService(IDynamicConfigUpdater updater,
                                           IDynamicConfigUpdateSettings updateSettings,
                                           ITaskService taskService)
        {
            _updater = updater;
            _taskService = taskService;
            _stopPollingTokenSource = new CancellationTokenSource();

            _updateSettings = updateSettings;
            _updateSettings.Updated += OnDynamicConfigUpdated;
            TryStartPolling();
        }

        public void Dispose()
        {
            _updateSettings.Updated -= OnDynamicConfigUpdated;
            StopPolling();
        }

        private void OnDynamicConfigUpdated()
        {
            StopPolling();
            _stopPollingTokenSource = new CancellationTokenSource();
            TryStartPolling();
        }

        /// <summary>
        /// async void runs the loop fire-and-forget; OperationCanceledException is swallowed only
        /// once the token is cancelled, and other exceptions are not caught here.
        /// </summary>
        private async void StartPolling(CancellationToken token)
        {
            try
            {
                await PollAsync(token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
        }

        private void TryStartPolling()
        {
            if (_updateSettings.IsEnabled)
            {
                // The interval is read only when polling starts, so a change takes effect only
                // when OnDynamicConfigUpdated restarts the loop.
                _pollingInterval = TimeSpan.FromSeconds(_updateSettings.PollingIntervalSeconds);
                StartPolling(_stopPollingTokenSource.Token);
            }
        }

        private async Task PollAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // The first update happens after one full interval, not at start.
                await _taskService.DelayAsync(_pollingInterval, token);
                if (!token.IsCancellationRequested)
                {
                    await _updater.UpdateAsync(token);
                }
            }
        }

        private void StopPolling()
        {
            _stopPollingTokenSource.Cancel();
            _stopPollingTokenSource.Dispose();
        }
    }
}
