/*
 * Moves one remote resource package and returns nothing.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourcePackageMover
    {
        void Move(RemoteResourcePackage package);
    }
}
