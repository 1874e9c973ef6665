/*
 * Holds the module info, the bundle ids provider and the powerups model. The config processor sets
 * the model and the updaters read it.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;

namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    internal class PvpPowerupsModuleInfoProvider : IPvpPowerupsInfoProvider, IPvpModuleInfoProvider
    {
        public PvpPowerupsModuleInfoProvider(PvpModuleInfo info, IPvpModuleResourcesBundleIdsProvider resourcesProvider)
        {
            Info = info;

            ResourcesProvider = resourcesProvider;
        }

        public PvpModuleInfo Info { get; }

        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }

        /// <summary>
        /// Unset until the config processor's Process assigns it. After that it changes only when
        /// Process is called again.
        /// </summary>
        public PvpPowerupsModel Powerups { get; set; }
    }
}
