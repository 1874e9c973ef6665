/*
 * Registers and unregisters a remote package's content, and tells whether a package is registered.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceContentRegistrar
    {
        void Register(RemoteResourcePackage package);

        void Unregister(RemoteResourcePackage package);
        bool IsRegistered(RemoteResourcePackage package);
    }
}
