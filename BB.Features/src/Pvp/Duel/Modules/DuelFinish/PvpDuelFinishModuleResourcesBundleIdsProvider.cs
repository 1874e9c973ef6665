/*
 * Supplies the single resource bundle id for the duel finish popups, built from the current
 * event's theme name.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish
{
    internal class PvpDuelFinishModuleResourcesBundleIdsProvider :
            IPvpModuleResourcesBundleIdsProvider, IPvpLazyLoadingResourcesBundleIdsProvider
    {
        private readonly IPvpDataContext _context;
        
        public PvpDuelFinishModuleResourcesBundleIdsProvider(IPvpDataContext context)
        {
            _context = context;
        }
        /// <summary>
        /// An iterator, so the theme name is read on each enumeration rather than at construction.
        /// </summary>
        public IEnumerable<string> BundleIds
        {
            get
            {
                yield return $"dynamic/features/pvp_bingo/themes/{_context.Event.ThemeName}/popups";
            }
        }
    }
}
