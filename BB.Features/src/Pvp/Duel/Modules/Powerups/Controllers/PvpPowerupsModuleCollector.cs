/*
 * Registers the powerups module by building its info provider from a module info and the shared
 * data context.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Controllers
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PvpPowerupsModuleCollector : IPvpModuleCollector
    {
        private readonly IPvpDataContext _context;

        public PvpPowerupsModuleCollector(IPvpDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Always succeeds. A new info provider is built on every call, so no state carries over
        /// between collections.
        /// </summary>
        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            var info = new PvpModuleInfo("PvpPowerupsModule");
            infoProvider = new PvpPowerupsModuleInfoProvider(info, _context);
            return true;
        }
    }
}
