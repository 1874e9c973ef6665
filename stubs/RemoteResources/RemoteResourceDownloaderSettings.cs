// Replaces the RemoteResources library's downloader settings (stand-in written from the game's callers).
namespace RemoteResources
{
    /// <summary>
    /// How often a failed file is tried again before its bundle fails; not for low disk space or
    /// an invalid file, which another try would not mend.
    /// </summary>
    public class RemoteResourceDownloaderSettings
    {
        public int RetryCount { get; set; } = 2;
    }
}
