/*
 * Lazily loads every bundle id from all providers, one bundle at a time in provider order. Each
 * bundle is retried for as long as its load reports Canceled and the token has not been cancelled.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote.LazyLoading;
using Core;
using Core.Utils;

namespace BB.Features.Pvp.Core
{
    internal class PvpResourcesLazyLoader : IPvpResourcesLazyLoader
    {
        private readonly ILazyAssetsLoader _assetsLoader;
        private readonly IPvpLazyLoadingResourcesBundleIdsProvider[] _resourcesBundleIdsProviders;

        public PvpResourcesLazyLoader(ILazyAssetsLoader assetsLoader, IPvpLazyLoadingResourcesBundleIdsProvider[] resourcesBundleIdsProviders)
        {
            _assetsLoader = assetsLoader;
            _resourcesBundleIdsProviders = resourcesBundleIdsProviders;
        }

        public async Task LoadAsync(CancellationToken token)
        {
            foreach (var bundleId in _resourcesBundleIdsProviders.SelectMany(p => p.BundleIds))
            {
                ProcessState state;
                do
                {
                    // For example, a load that returns Canceled twice and then Downloaded on a
                    // live token takes three attempts; once the token is cancelled, the loop stops
                    // after the current attempt.
                    state = await _assetsLoader.LoadAsync(bundleId, token).WithFastCancellationSafe(token, ProcessState.Downloaded);
                } while (state == ProcessState.Canceled && !token.IsCancellationRequested);
            }
        }
    }
}
