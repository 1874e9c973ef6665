/*
 * Supplies the one asset bundle id this module needs, built from the current event's theme name.
 * The theme is read from the shared context each time BundleIds is enumerated.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    internal class PvpPowerupsModuleResourcesBundleIdsProvider : IPvpModuleResourcesBundleIdsProvider, IPvpLazyLoadingResourcesBundleIdsProvider
    {
        private readonly IPvpDataContext _context;

        public PvpPowerupsModuleResourcesBundleIdsProvider(IPvpDataContext context)
        {
            _context = context;
        }

        public IEnumerable<string> BundleIds
        {
            get
            {
                // Example: a theme name of "classic" gives
                // "dynamic/features/pvp_bingo/themes/classic/duel/powerups".
                yield return $"dynamic/features/pvp_bingo/themes/{_context.Event.ThemeName}/duel/powerups";
            }
        }
    }
}
