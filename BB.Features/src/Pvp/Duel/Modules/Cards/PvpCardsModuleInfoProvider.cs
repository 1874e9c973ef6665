/*
 * Carries the module info and bundle-id provider given at creation. It also exposes a settable
 * Cards model, which stays null until the config processor assigns it at duel start.
 */
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardsModuleInfoProvider : IPvpCardsModuleInfoProvider
    {
        public PvpCardsModuleInfoProvider(PvpModuleInfo info, IPvpModuleResourcesBundleIdsProvider resourcesProvider)
        {
            Info = info;
            ResourcesProvider = resourcesProvider;
        }

        public PvpModuleInfo Info { get; }

        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }

        public PvpCardsInfoModel Cards { get; set; }
    }
}
