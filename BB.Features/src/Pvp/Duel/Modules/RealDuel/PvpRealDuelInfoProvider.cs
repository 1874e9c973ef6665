/*
 * Holds the module info and resources-bundle provider that the real-duel collector creates, and
 * exposes both unchanged as read-only properties.
 */
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.RealDuel
{
    internal class PvpRealDuelInfoProvider : IPvpModuleInfoProvider
    {
        public PvpRealDuelInfoProvider(
            PvpModuleInfo info,
            IPvpModuleResourcesBundleIdsProvider resourcesProvider)
        {
            Info              = info;
            ResourcesProvider = resourcesProvider;
        }

        public PvpModuleInfo Info { get; }
        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }
    }
}
