/*
 * Keeps one provider per icon context and creates it on the first Get, so all callers that ask
 * with equal contexts share the same provider and its Updated event. Remove only drops the map
 * entry, and removing an absent context does nothing. A later Get with the same context creates a
 * fresh provider, and handlers attached to the old one no longer receive its updates.
 */
using System.Collections.Generic;

namespace BB.Features.FeaturedDocks.Infrastructure {
    public class FeaturedDockIconContextProvidersHolder : IFeaturedDockIconContextProvidersHolder
    {
        private readonly Dictionary<FeaturedDockIconContext, IFeaturedDockIconContextProvider> _iconContextProviders =
            new Dictionary<FeaturedDockIconContext, IFeaturedDockIconContextProvider>();

        public IFeaturedDockIconContextProvider Get(FeaturedDockIconContext iconContext)
        {
            if (_iconContextProviders.TryGetValue(
                iconContext,
                out IFeaturedDockIconContextProvider provider))
            {
                return provider;
            }

            provider = new FeaturedDockIconContextProvider();

            _iconContextProviders[iconContext] = provider;

            return provider;
        }

        public void Remove(FeaturedDockIconContext iconContext)
        {
            _iconContextProviders.Remove(iconContext);
        }
    }
}
