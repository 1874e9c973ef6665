/*
 * Created per authenticated scope as an auth-scope initializer. Its only work happens when it is
 * disposed: it calls Clear on the shared AddDeepLink event source.
 */
using System;
using BB.Features.Composition.Infra;

namespace BB.Features.DeepLinks.Common
{
    public class DeepLinksCleaner : IAuthScopeInitializer, IDisposable
    {
        private readonly DeepLinksStorage _deepLinksStorage;

        public DeepLinksCleaner(DeepLinksStorage deepLinksStorage)
        {
            _deepLinksStorage = deepLinksStorage;
        }

        public void Dispose()
        {
            _deepLinksStorage.AddDeepLink.Clear();
        }
    }
}
