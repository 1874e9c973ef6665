/*
 * Wraps the async loader with a fallback that returns the supplied default config whenever the
 * load result is not completed.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.ResourceConfig
{
    public static class ResourceConfigLoaderExtensions
    {
        /// <summary>
        /// Get config or default config
        /// </summary>
        public static async Task<T> GetConfigOrDefaultAsync<T>(
            this IResourceConfigLoader loader,
            string path,
            T defaultConfig,
            CancellationToken token
        ) where T : class
        {
            var configResult = await loader.GetConfigAsync<T>(path, token);
            // Exceptions from GetConfigAsync still propagate; only a result that is not completed
            // falls back to the default.
            return configResult.IsCompleted ? configResult.Result : defaultConfig;
        }
    }
}
