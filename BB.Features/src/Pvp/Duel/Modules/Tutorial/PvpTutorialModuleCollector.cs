/*
 * Turns the tutorial module on only when the current duel's type is Tutorial.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal class PvpTutorialModuleCollector : IPvpModuleCollector
    {
        private readonly IPvpDataContext _context;

        public PvpTutorialModuleCollector(IPvpDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// On success it builds a fresh info provider for each call. Any other duel type sets the
        /// out value to null and returns false.
        /// </summary>
        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            if (_context.Event.CurrentDuel.DuelType == PvpDuelType.Tutorial)
            {
                var info = new PvpModuleInfo("PvpTutorialModule", 0);
                var resourcesProvider = new PvpDuelResourcesBundleIdsProvider();

                infoProvider = new PvpTutorialInfoProvider(info, resourcesProvider);

                return true;
            }

            infoProvider = null;
            return false;
        }
    }
}
