// Replaces the RemoteResources library's resource base class (stand-in written from the game's callers).
namespace RemoteResources
{
    /// <summary>
    /// A downloadable file of a bundle; it is downloaded once all of its known size is on disk.
    /// </summary>
    public abstract class RemoteResource<TBundleId> : IDownloadable<TBundleId>
    {
        public TBundleId BundleId { get; set; }

        public abstract string FileName { get; }

        public abstract string Url { get; }

        public int Size { get; set; }

        public int Offset { get; set; }

        public bool IsDownloaded => Size > 0 && Offset >= Size;
    }
}
