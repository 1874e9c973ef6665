/*
 * Holds the module's fixed info and resources provider, plus settable state. BallPanel and
 * RoundDuration are filled by PvpBallPanelModuleConfigProcessor.Process and stay null and
 * TimeSpan.Zero until it runs.
 */
using System;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.BallPanel {
    internal class PvpBallPanelModuleInfoProvider : IPvpBallPanelModuleInfoProvider, IPvpModuleInfoProvider {
        public PvpBallPanelModuleInfoProvider(PvpModuleInfo info, IPvpModuleResourcesBundleIdsProvider resourcesProvider) {
            Info = info;
            ResourcesProvider = resourcesProvider;
        }

        public PvpModuleInfo Info { get; }
        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }
        public PvpBallPanelInfoModel BallPanel { get; set; }
        public TimeSpan RoundDuration { get; set; }
        public PvpBallPanelUiConfig Config { get; set; }
    }
}
