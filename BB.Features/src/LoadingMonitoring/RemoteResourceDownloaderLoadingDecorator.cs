/*
 * Decorates the remote resource downloader so that awaited downloads are timed and successful ones
 * are raised as Request events named "Download: " plus the bundle id. BeginDownload passes through
 * untimed. Failed results produce no event. So does a BingoDownloadResult, and so does a download
 * that throws, because the exception propagates before any event is built.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using JetBrains.Annotations;
using RemoteResources;

namespace BB.Features.LoadingMonitoring
{
    public class RemoteResourceDownloaderLoadingDecorator : IRemoteResourceDownloader
    {
        private readonly IRemoteResourceDownloader _instance;
        private readonly LoadingMonitoringEventAggregator _monitoringEventAggregator;

        public RemoteResourceDownloaderLoadingDecorator(IRemoteResourceDownloader instance, LoadingMonitoringEventAggregator monitoringEventAggregator)
        {
            _instance = instance;
            _monitoringEventAggregator = monitoringEventAggregator;
        }

        public Task<DownloadResult> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token)
        {
            return WrapMeasurementAsync(() => _instance.DownloadAsync(bundleId, settings, token), bundleId);
        }

        public void BeginDownload(string bundleId, DownloadSettings settings)
        {
            // Not measured, since this call has no completion to time.
            _instance.BeginDownload(bundleId, settings);
        }

        private async Task<DownloadResult> WrapMeasurementAsync([NotNull] Func<Task<DownloadResult>> createFunc, [NotNull] string bundleId)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            var result = await createFunc();
            // Only successful results that are not BingoDownloadResult are reported.
            if (result.IsSuccess && !(result is BingoDownloadResult))
            {
                var duration = sw.Elapsed;
                // The start is worked back from now, because the stopwatch does not use the
                // monitoring origin. For example, SinceStart 12.5 s and elapsed 2 s give a start
                // of 10.5 s.
                var monitoringStartTime = LoadingMonitoringTime.SinceStart - duration;
            
                var monitoringEvent = new LoadingMonitoringEvent(
                    $"Download: {bundleId}",
                    LoadingMonitoringEventCategory.Request,
                    monitoringStartTime.TotalSeconds,
                    duration.TotalSeconds
                );
                _monitoringEventAggregator.MonitoringEventFired.Raise(monitoringEvent);
            }
            return result;
        }
    }
}
