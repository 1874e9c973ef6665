/*
 * Gets a remote resource map result for a given version, with the version null by default.
 */
using BB.Features.Resources.Remote.Models;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceConfigurationProvider
    {
        Task<GetRemoteResourceMapResult> GetRemoteResourceMapAsync(string version = null);
    }
}
