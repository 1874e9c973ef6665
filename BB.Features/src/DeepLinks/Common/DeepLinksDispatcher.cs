/*
 * Entry point for incoming link strings. Appboy-format links are first unwrapped to the inner
 * link, and the result is then raised on the shared storage, where DeepLinksHandler subscribes to
 * it.
 */
namespace BB.Features.DeepLinks.Common
{
    public class DeepLinksDispatcher
    {
        private readonly DeepLinksStorage _deepLinksStorage;

        public DeepLinksDispatcher(DeepLinksStorage deepLinksStorage)
        {
            _deepLinksStorage = deepLinksStorage;
        }

        public void Dispatch(string url)
        {
            if (DeepLinkUtils.IsAppboyDeepLinkFormat(url))
            {
                url = DeepLinkUtils.EscapeAppboyDeepLink(url);
            }

            _deepLinksStorage.AddDeepLink.Raise(url);
        }
    }
}
