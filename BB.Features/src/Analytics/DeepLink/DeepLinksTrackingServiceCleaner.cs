/*
 * Does nothing on creation. When its scope disposes it, it calls Reset on the deep-link tracking
 * service, which clears queued links and TrackUrl history.
 */
using System;
using BB.Features.Composition.Infra;

namespace BB.Features.Analytics.DeepLink
{
    internal class DeepLinksTrackingServiceCleaner : IAuthScopeInitializer, IDisposable
    {
        private readonly IDeepLinksTrackingService _deepLinksTrackingService;

        public DeepLinksTrackingServiceCleaner(IDeepLinksTrackingService deepLinksTrackingService)
        {
            _deepLinksTrackingService = deepLinksTrackingService;
        }

        public void Dispose()
        {
            _deepLinksTrackingService.Reset();
        }
    }
}
