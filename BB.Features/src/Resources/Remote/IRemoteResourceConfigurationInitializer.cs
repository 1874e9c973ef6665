/*
 * Initializes asynchronously and yields the result of getting a remote resource map.
 */
using BB.Features.Resources.Remote.Models;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceConfigurationInitializer
    {
        Task<GetRemoteResourceMapResult> InitializeAsync();
    }
}
