/*
 * Loads a dynamic config from the given URL asynchronously, with support for cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.DynamicConfig
{
    public interface IDynamicConfigLoader
    {
        Task<global::DynamicConfig.IDynamicConfig> LoadAsync(string url, CancellationToken cancellationToken);
    }
}
