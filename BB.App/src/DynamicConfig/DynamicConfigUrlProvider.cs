/*
 * Supplies the config URL from the game server URL provider's ProdConfigUrl. The async form
 * ignores its view context and token and completes immediately, and both forms return the same
 * value.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.DynamicConfig
{
    internal class DynamicConfigUrlProvider : IDynamicConfigUrlProvider
    {
        private readonly GameServerUrlsProvider _urlsProvider;

        public DynamicConfigUrlProvider(GameServerUrlsProvider urlsProvider)
        {
            _urlsProvider = urlsProvider;
        }

        public Task<string> GetAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            return Task.FromResult(_urlsProvider.ProdConfigUrl);
        }

        public string Get()
        {
            return _urlsProvider.ProdConfigUrl;
        }
    }
}
