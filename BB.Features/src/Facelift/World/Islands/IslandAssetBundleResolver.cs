/*
 * Lists the bundle ids an island needs. The island bundle is always included, and its clouds
 * bundle is included only while the player's progression still marks the island as locked.
 */
using System.Collections.Generic;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.Facelift.World.Player;

namespace BB.Features.Facelift.World.Islands
{
    class IslandAssetBundleResolver : IIslandAssetBundleResolver
    {
        private readonly IIslandAssetPathProvider _pathProvider;
        private readonly IPlayerProgressionFacade _playerProgressionFacade;

        public IslandAssetBundleResolver(IIslandAssetPathProvider pathProvider,
                                         IPlayerProgressionFacade playerProgressionFacade)
        {
            _pathProvider = pathProvider;
            _playerProgressionFacade = playerProgressionFacade;
        }

        public IEnumerable<string> GetBundleIds(IslandModel model)
        {
            yield return _pathProvider.GetIslandBundleId(model.Asset);
            // The lock state is read lazily during enumeration, so each enumeration reflects the
            // current progression.
            if(_playerProgressionFacade.IsIslandLocked(model.Index))
            {
                yield return _pathProvider.GetCloudsBundleId(model.CloudsAsset);
            }
        }
    }
}
