/*
 * Plain data holder: three public mutable counters, all set by the constructor.
 */
namespace BB.Features.Resources.Remote
{
    public class RemoteResourceDownloadStatistics
    {
        public int CountOfDownloadedBundles;
        public int CountOfDownloadedPackages;
        /// <summary>
        /// Being an int, this byte total holds at most int.MaxValue (about 2 GiB).
        /// </summary>
        public int TotalDownloadedAssetsInBytes;

        public RemoteResourceDownloadStatistics(int countOfDownloadedBundles, int countOfDownloadedPackages, int totalDownloadedAssetsInBytes)
        {
            CountOfDownloadedBundles = countOfDownloadedBundles;
            CountOfDownloadedPackages = countOfDownloadedPackages;
            TotalDownloadedAssetsInBytes = totalDownloadedAssetsInBytes;
        }
    }
}
