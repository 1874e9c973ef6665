/*
 * Reads once, in the constructor, whether the chef image loader keeps HTTP connections alive; a
 * missing key means false, and later config changes are not seen.
 */
using BB.Utils;
using DynamicConfig;

namespace BB.Features.Chef.Infrastructure.Download
{
    public class ChefWebImageLoaderDynamicConfig : IChefWebImageLoaderDynamicConfig
    {
        public ChefWebImageLoaderDynamicConfig(IDynamicConfig dynamicConfig)
        {
            ConnectionKeepAlive = dynamicConfig.GetOrDefault("chef:web_image_loader:connection_keep_alive", false);
        }

        public bool ConnectionKeepAlive { get; }
    }
}
