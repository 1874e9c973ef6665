/*
 * Move does nothing, so it satisfies IRemoteResourcePackageMover without touching any files.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote
{
    public sealed class StubRemoteResourcePackageMover : IRemoteResourcePackageMover
    {
        public void Move(RemoteResourcePackage package)
        {
        }
    }
}
