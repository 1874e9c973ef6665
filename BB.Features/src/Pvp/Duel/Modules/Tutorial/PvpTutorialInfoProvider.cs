/*
 * Carries the tutorial module's info, its resource bundle provider and a settable tutorial model,
 * which stays null until something assigns it.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal class PvpTutorialInfoProvider : IPvpTutorialInfoProvider
    {
        public PvpTutorialInfoProvider(PvpModuleInfo info, IPvpModuleResourcesBundleIdsProvider resourcesProvider)
        {
            Info = info;
            ResourcesProvider = resourcesProvider;
        }

        #region IPvpModuleInfoProvider

        public PvpModuleInfo Info { get; }

        #endregion

        #region IPvpTutorialInfoProvider

        public PvpTutorialModel Tutorial { get; set; }

        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }

        #endregion
    }
}
