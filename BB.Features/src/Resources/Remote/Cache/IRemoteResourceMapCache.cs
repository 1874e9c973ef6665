/*
 * Holds a settable map version string and a remote resource map.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Cache
{
    public interface IRemoteResourceMapCache
    {
        string Version { get; set; }
        RemoteResourceMap Map { get; set; }
    }
}
