// Replaces the RemoteResources library's download queue settings (stand-in written from the game's callers).
namespace RemoteResources
{
    /// <summary>
    /// CancelDownloadsInLimitedMode: switching to the limited mode also cancels a running
    /// download that is not allowed in it (otherwise it is left to finish).
    /// </summary>
    public class RemoteResourceDownloadQueueSettings
    {
        public bool CancelDownloadsInLimitedMode { get; set; }
    }
}
