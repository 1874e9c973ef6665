/*
 * Yields one bundle id for the duel card, built from the current event's theme name. The path is
 * built again on each enumeration, so a theme named "classic" gives
 * "dynamic/features/pvp_bingo/themes/classic/duel/card".
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;
using System.Collections.Generic;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardsModuleResourcesBundleIdsProvider : IPvpModuleResourcesBundleIdsProvider, IPvpLazyLoadingResourcesBundleIdsProvider
    {
        private readonly IPvpDataContext _context;

        public PvpCardsModuleResourcesBundleIdsProvider(IPvpDataContext context)
        {
            _context = context;
        }

        public IEnumerable<string> BundleIds
        {
            get
            {
                yield return $"dynamic/features/pvp_bingo/themes/{_context.Event.ThemeName}/duel/card";
            }
        }
    }
}
