/*
 * Always reports the matching module as available, pairing its id and priority 1 with a bundle-id
 * provider that reads the theme from the shared data context only when enumerated.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Matching
{
    internal class PvpMatchingModuleCollector : IPvpModuleCollector
    {
        private readonly IPvpDataContext _context;
        
        public PvpMatchingModuleCollector(IPvpDataContext context)
        {
            _context = context;
        }
        
        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            // This id string has to match PvpMatchingModule.ModuleId.
            var info = new PvpModuleInfo("PvpMatchingModule", priority: 1);
            var resourcesProvider = new PvpMatchingModuleResourcesBundleIdsProvider(_context);
            
            infoProvider = new PvpMatchingModuleInfoProvider(info, resourcesProvider);
            
            return true;
        }
    }
}
