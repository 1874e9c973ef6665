/*
 * A single read-only flag that enables downloader statistics.
 */
using Core.Settings;

namespace BB.Features.Resources.Remote.Statistics
{
    internal interface IRemoteResourceDownloaderStatisticsSettings
    {
        bool Enabled { get; }
    }
}
