/*
 * Supplies the single lazily loaded duel screen bundle id, building its path from the current
 * event's theme name each time BundleIds is enumerated.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core;

namespace BB.Features.Pvp.Duel
{
    internal class PvpDuelLazyLoadingResourcesBundleIdsProvider : IPvpLazyLoadingResourcesBundleIdsProvider
    {
        private readonly IPvpDataContext _context;

        public PvpDuelLazyLoadingResourcesBundleIdsProvider(IPvpDataContext context)
        {
            _context = context;
        }

        public IEnumerable<string> BundleIds
        {
            get
            {
                yield return $"dynamic/features/pvp_bingo/themes/{_context.Event.ThemeName}/duel/duel_screen";
            }
        }
    }
}
