/*
 * Extends the library's storage contract with a directory, and a second interface adds a
 * file-existence check by path.
 */
using Core.Storage;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceStorage : RemoteResources.IRemoteResourceStorage
    {
        IDirectory Directory { get; }  
    }

    public interface IRemoteResourceStorageExt : IRemoteResourceStorage
    {
        bool IsFileExist(string path);
    }
}
