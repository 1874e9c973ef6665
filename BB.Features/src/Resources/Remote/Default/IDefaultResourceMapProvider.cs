/*
 * Returns a remote resource map and takes no arguments.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Default
{
    public interface IDefaultResourceMapProvider
    {
        RemoteResourceMap Get();
    }
}
