/*
 * Always reports the cards module as available. TryCollect builds the module info and a bundle-id
 * provider over the data context, wraps both in the info provider and returns true.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardsModuleCollector : IPvpModuleCollector
    {
        private readonly IPvpDataContext _context;

        public PvpCardsModuleCollector(IPvpDataContext context)
        {
            _context = context;
        }

        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            // The id string matches ModuleId in PvpCardsModule, which is nameof that class.
            var info = new PvpModuleInfo("PvpCardsModule", 1);
            var resourcesBundleIdsProvider = new PvpCardsModuleResourcesBundleIdsProvider(_context);
            infoProvider = new PvpCardsModuleInfoProvider(info, resourcesBundleIdsProvider);
            return true;
        }
    }
}
