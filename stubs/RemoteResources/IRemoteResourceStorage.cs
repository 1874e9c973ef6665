// Replaces the RemoteResources library's storage interface (stand-in written from the game's callers).
using System.IO;

namespace RemoteResources
{
    /// <summary>
    /// Where downloaded files are written, by path relative to the storage.
    /// </summary>
    public interface IRemoteResourceStorage
    {
        Stream OpenRead(string path);

        Stream OpenReadWrite(string path);

        void DeleteFile(string path);

        int GetFileSize(string path);

        long GetAvailableSpace();
    }
}
