/*
 * Builds bundle-relative asset paths for mini-games. With bundle "b" and object "main",
 * ResolveMiniGamePath gives "b/main_mobile.object" when the BFF module is active and
 * "b/main#.object" otherwise. The reward path is always a mobile variant, with "_htg" added for
 * HTG items, as in "b/rewards_mobile_htg.object".
 */
using BB.Bingo.RoomBasis.Bff.Common;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    internal class MiniGamePathProvider : IMiniGamePathProvider
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public MiniGamePathProvider(IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public string ResolveMiniGamePath(string bundleId, string objectName)
        {
            if (!_bffModuleInfoProvider.IsActive)
            {
                return $"{bundleId}/{objectName}#.object";
            }

            return $"{bundleId}/{objectName}_mobile.object";
        }

        public string ResolveMiniGameRewardPath(string bundleId, bool isHtgItem)
        {
            var suffix = isHtgItem ? "_mobile_htg" : "_mobile";
            return $"{bundleId}/rewards{suffix}.object";
        }
    }
}
