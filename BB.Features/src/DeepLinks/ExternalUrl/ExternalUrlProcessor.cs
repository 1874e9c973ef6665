/*
 * Handles external URL link info by opening its URL in the browser and reporting it as handled.
 * Any other link info is declined with false, so the handler can offer it to the next processor.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.DeepLinks.Common;

namespace BB.Features.DeepLinks.ExternalUrl
{
    public class ExternalUrlProcessor : IDeepLinkProcessor
    {
        private readonly global::BB.Environment.IBrowser _browser;

        public ExternalUrlProcessor(global::BB.Environment.IBrowser browser)
        {
            _browser = browser;
        }

        public Task<bool> HandleAsync(ControllerBase controller, DeepLinkInfoBase linkInfo)
        {
            if (linkInfo is ExternalUrlInfo externalUrlInfo)
            {
                _browser.BrowseUri(externalUrlInfo.Url);
                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }
    }
}
