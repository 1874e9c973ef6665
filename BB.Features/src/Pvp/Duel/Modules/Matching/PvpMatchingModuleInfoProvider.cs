/*
 * Immutable holder for the module info and its resource provider, plus a settable Opponent that
 * stays null until other code assigns it after construction.
 */
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Matching.Controllers;

namespace BB.Features.Pvp.Duel.Modules.Matching
{
    internal class PvpMatchingModuleInfoProvider : IPvpMatchingModuleInfoProvider
    {
        public PvpMatchingModuleInfoProvider(PvpModuleInfo info, IPvpModuleResourcesBundleIdsProvider resourcesProvider)
        {
            Info = info;
            ResourcesProvider = resourcesProvider;
        }
    
        public PvpModuleInfo Info { get; }
    
        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }
    
        public PvpUserModel Opponent { get; set; }
    }
}
