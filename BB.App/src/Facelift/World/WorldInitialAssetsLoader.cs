using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Islands.Common;
using BB.App.Map.Sections;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.App.Facelift.World
{
    /// <summary>
    /// Downloads, one at a time and at high priority, the shared world bundles plus those of the
    /// current island and its direct neighbours. It stops at the first failed download and returns
    /// a result carrying the download command's error. Otherwise it returns an empty result.
    /// </summary>
    public class WorldInitialAssetsLoader : IWorldInitialAssetsLoader
    {
        private readonly IDownloadRemoteResourceCommand _downloadCommand;
        private readonly IIslandAssetPathProvider _islandAssetPathProvider;
        private readonly IIslandAssetBundleResolver _islandAssetBundleResolver;

        private readonly IIslandOffsetHolder _islandOffsetHolder;
        private readonly IIslandRepository _islandRepository;

        public WorldInitialAssetsLoader(IDownloadRemoteResourceCommand downloadCommand, IIslandAssetPathProvider islandAssetPathProvider, IIslandAssetBundleResolver islandAssetBundleResolver, IIslandOffsetHolder islandOffsetHolder, IIslandRepository islandRepository)
        {
            _islandAssetBundleResolver = islandAssetBundleResolver;
            _islandAssetPathProvider = islandAssetPathProvider;
            _islandOffsetHolder = islandOffsetHolder;
            _islandRepository = islandRepository;
            _downloadCommand = downloadCommand;
        }

        public async Task<LoadResult> LoadAsync(CancellationToken token)
        {
            var bundleIds = GetBundleIds();
            
            // Downloads run in list order: the five shared bundles first, then the current island,
            // the next one and the previous one.
            foreach (var bundleId in bundleIds)
            {
                var operationResult = await _downloadCommand.DownloadAsync(bundleId, DownloadSettings.WithHighPriority, token);

                if (!operationResult)
                {
                    return new LoadResult(_downloadCommand.Error);
                }
            }
            
            return new LoadResult();
        }

        private IEnumerable<string> GetBundleIds()
        {
            var result = new List<string>();

            result.Add(_islandAssetPathProvider.LoadingFogBundleId);
            result.Add(_islandAssetPathProvider.GenericCloudsBundleId);
            result.Add(_islandAssetPathProvider.MilestoneBundleId);
            result.Add(_islandAssetPathProvider.IslandBackgroundBundleId);
            result.Add(_islandAssetPathProvider.IslandAnchorsBundleId);

            var islands = _islandRepository.GetIslands();
            // The holder's index must be a valid position in the island list, because
            // islands[islandIndex] is read without a check.
            var islandIndex = _islandOffsetHolder.Index;

            result.AddRange(_islandAssetBundleResolver.GetBundleIds(islands[islandIndex]));
            
            // Neighbours exist only inside the list. With 5 islands, index 4 loads islands 4 and
            // 3, and index 0 loads islands 0 and 1.
            if (islandIndex + 1 < islands.Count)
            {
                result.AddRange(_islandAssetBundleResolver.GetBundleIds(islands[islandIndex + 1]));
            }

            if (islandIndex > 0)
            {
                result.AddRange(_islandAssetBundleResolver.GetBundleIds(islands[islandIndex - 1]));
            }

            return result;
        }
    }
}
