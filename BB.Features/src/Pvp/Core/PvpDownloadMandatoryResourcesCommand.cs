/*
 * Downloads the mandatory bundles for the current event's theme by asking the provider for bundle
 * ids by Event.ThemeName and passing them to the assets loader, whose result it returns as is.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Pvp.Core
{
    internal class PvpDownloadMandatoryResourcesCommand : IPvpDownloadMandatoryResourcesCommand
    {
        private readonly IPvpDataContext _context;
        private readonly IPvpAssetsLoader _assetsLoader;
        private readonly IPvpMandatoryResourcesBundleIdsProvider _resourcesPathsProvider;

        public PvpDownloadMandatoryResourcesCommand(
            IPvpDataContext context,
            IPvpAssetsLoader assetsLoader,
            IPvpMandatoryResourcesBundleIdsProvider resourcesPathsProvider)
        {
            _context = context;
            _assetsLoader = assetsLoader;
            _resourcesPathsProvider = resourcesPathsProvider;
        }

        public Task<IOperationResult> ExecuteAsync(CancellationToken token)
        {
            // Event must be set before this runs; a null Event throws before any download starts.
            return _assetsLoader.DownloadResourcesAsync(_resourcesPathsProvider.GetBundleIds(_context.Event.ThemeName), token);
        }
    }
}
