/*
 * Reads a remote resource map and takes no input.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Default
{
    public interface IDefaultResourceMapReader
    {
        RemoteResourceMap Read();
    }
}
