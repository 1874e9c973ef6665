// Replaces the RemoteResources library's download mode (stand-in written from the game's callers).
namespace RemoteResources
{
    /// <summary>
    /// Cellular is the limited mode: only bundles allowed in it are downloaded.
    /// </summary>
    public enum DownloadMode
    {
        Ethernet,
        Cellular,
    }
}
