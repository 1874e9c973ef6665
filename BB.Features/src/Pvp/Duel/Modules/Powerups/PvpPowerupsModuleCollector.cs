/*
 * Always succeeds. It builds the module info with the powerups id and the number 1, and a
 * resources provider that reads the current event's theme from the shared data context.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    internal class PvpPowerupsModuleCollector : IPvpModuleCollector
    {
        private readonly IPvpDataContext _context;

        public PvpPowerupsModuleCollector(IPvpDataContext context)
        {
            _context = context;
        }

        public bool TryCollect(out IPvpModuleInfoProvider infoProvider)
        {
            // The id must stay equal to PvpPowerupsModule.ModuleId.
            var info = new PvpModuleInfo("PvpPowerupsModule", 1);

            var resourcesProvider = new PvpPowerupsModuleResourcesBundleIdsProvider(_context);

            infoProvider = new PvpPowerupsModuleInfoProvider(info, resourcesProvider);

            return true;
        }
    }
}
