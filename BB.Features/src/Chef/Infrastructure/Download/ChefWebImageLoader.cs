/*
 * Extends the base web image loader so it can turn off HTTP keep-alive. When the dynamic config
 * disables keep-alive, each HttpClient the base class sets up also gets a "Connection: close"
 * default header. The server then closes the connection after each response.
 */
using BB.Assets.Download;
using BB.Environment;
using BB.Utils;
using Core.Cache;
using Core.Http;
using Monosyne;
using System.Net.Http;

namespace BB.Features.Chef.Infrastructure.Download
{
    public class ChefWebImageLoader : WebImageLoader
    {
        private readonly IChefWebImageLoaderDynamicConfig _config;

        public ChefWebImageLoader(
            Game game,
            CacheManagerV2 cacheManagerV2,
            HttpClientFactory httpClientFactory,
            IUserAgentProvider userAgentProvider,
            IThreadGuard threadGuard,
            IChefWebImageLoaderDynamicConfig config)
            : base(game, cacheManagerV2, httpClientFactory, userAgentProvider, threadGuard)
        {
            _config = config;
        }

        protected override void SetupHttpClient(HttpClient httpClient)
        {
            base.SetupHttpClient(httpClient);

            // The config defaults to false, so the header is added unless the remote flag turns
            // keep-alive on.
            if (!_config.ConnectionKeepAlive)
            {
                httpClient.DefaultRequestHeaders.Add("Connection", "close");
            }
        }
    }
}
