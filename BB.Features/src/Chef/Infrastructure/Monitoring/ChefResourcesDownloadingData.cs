/*
 * Immutable snapshot of resource download figures for one loading measurement. It holds how many
 * bundles were downloaded, how many were needed in total, and the summed download time in seconds.
 */
namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefResourcesDownloadingData
    {
        public readonly int DownloadedCount;
        public readonly int TotalCount;
        public readonly float DownloadDurationSeconds;

        public ChefResourcesDownloadingData(int downloadedCount, int totalCount, float downloadDurationSeconds)
        {
            DownloadedCount = downloadedCount;
            TotalCount = totalCount;
            DownloadDurationSeconds = downloadDurationSeconds;
        }
    }
}
