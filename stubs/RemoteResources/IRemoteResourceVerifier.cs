// Replaces the RemoteResources library's verifier interface (stand-in written from the game's callers).
namespace RemoteResources
{
    /// <summary>
    /// Tells whether a resource's file on disk is intact; thorough asks for the full check.
    /// </summary>
    public interface IRemoteResourceVerifier
    {
        bool Verify<TBundleId>(IDownloadable<TBundleId> resource, bool thorough);
    }
}
