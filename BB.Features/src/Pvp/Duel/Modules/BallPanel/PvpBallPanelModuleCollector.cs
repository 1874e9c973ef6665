/*
 * Always succeeds: builds the info provider from a PvpModuleInfo named after PvpBallPanelModule
 * with value 1, plus an empty resources bundle provider.
 */
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.BallPanel {
    internal class PvpBallPanelModuleCollector : IPvpModuleCollector {
        public bool TryCollect(out IPvpModuleInfoProvider infoProvider) {
            var moduleInfo = new PvpModuleInfo(nameof(PvpBallPanelModule), 1);

            var bundleIdsProvider = new PvpModuleEmptyResourcesBundleIdsProvider();
            infoProvider = new PvpBallPanelModuleInfoProvider(moduleInfo, bundleIdsProvider);
            return true;
        }
    }
}
