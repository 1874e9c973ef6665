/*
 * Registers packages and checks whether one is registered; unregistering is in Try form and
 * reports through a bool whether it happened.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceSafeContentRegistrar
    {
        void Register(RemoteResourcePackage package);
        bool TryUnregister(RemoteResourcePackage package);
        bool IsRegistered(RemoteResourcePackage package);
    }
}
