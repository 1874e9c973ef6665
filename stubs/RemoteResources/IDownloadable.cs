// Replaces the RemoteResources library's downloadable interface (stand-in written from the game's callers).
namespace RemoteResources
{
    /// <summary>
    /// One file to fetch from Url into FileName of the storage. Size is the whole file in bytes
    /// (0 while unknown), Offset how much of it is on disk.
    /// </summary>
    public interface IDownloadable<TBundleId>
    {
        TBundleId BundleId { get; }

        string FileName { get; }

        string Url { get; }

        int Size { get; set; }

        int Offset { get; set; }

        bool IsDownloaded { get; }
    }
}
