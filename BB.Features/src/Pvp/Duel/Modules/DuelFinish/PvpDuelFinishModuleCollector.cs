/*
 * Produces the duel finish module's info unconditionally. TryCollect always succeeds and returns
 * an info provider built from a fresh PvpModuleInfo and a bundle ids provider bound to the shared
 * data context.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;
using Ioc;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish
{
    internal class PvpDuelFinishModuleCollector : IPvpModuleCollector
    {
        private readonly IPvpDataContext _context;

        public PvpDuelFinishModuleCollector(IPvpDataContext context)
        {
            _context = context;
        }
        
        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            var info = new PvpModuleInfo("PvpDuelFinishModule", 1);
            var resourcesProvider = new PvpDuelFinishModuleResourcesBundleIdsProvider(_context);
            
            infoProvider = new PvpDuelFinishModuleInfoProvider(info, resourcesProvider);
            return true;
        }
    }
}
