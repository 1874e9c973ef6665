/*
 * Offers the real-duel module only when the current duel's type is Real, and otherwise returns
 * false with a null provider. The module id it builds matches the key under which
 * PvpRealDuelModule registers its controller factory.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.RealDuel
{
    internal class PvpRealDuelModuleCollector : IPvpModuleCollector
    {
        private readonly IPvpDataContext _context;
        
        public PvpRealDuelModuleCollector(
            IPvpDataContext context)
        {
            _context = context;
        }

        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            if (_context.Event.CurrentDuel.DuelType != PvpDuelType.Real)
            {
                infoProvider = null;
                return false;
            }

            var info          = new PvpModuleInfo("PvpRealDuelModule", 0);
            var resourcesProvider = new PvpDuelResourcesBundleIdsProvider();

            infoProvider      = new PvpRealDuelInfoProvider(info, resourcesProvider);

            return true;
        }
    }
}
