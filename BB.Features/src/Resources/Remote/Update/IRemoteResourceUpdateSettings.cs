/*
 * Read-only switches for updating and for add, update and remove processing, and a forced map
 * download flag, plus the polling interval, error count, error interval and update wait timeout,
 * with the time values in milliseconds.
 */
using Core.Settings;

namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceUpdateSettings
    {
        bool UpdateEnabled { get; }
        bool AddProcessingEnabled { get; }
        bool UpdateProcessingEnabled { get; }
        bool RemoveProcessingEnabled { get; }
        bool ForceDownloadMap { get; }
        int PollingIntervalMilliseconds { get; }
        int ResourceErrorCount { get; }
        int ResourceErrorIntervalMilliseconds { get; }
        int UpdateWaitTimeoutMilliseconds { get; }
    }
}
