/*
 * Supplies the two asset bundle ids the matching module loads: the current theme's matching bundle
 * and the shared inventory flags bundle.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel.Modules.Matching
{
    internal class PvpMatchingModuleResourcesBundleIdsProvider : IPvpModuleResourcesBundleIdsProvider, IPvpLazyLoadingResourcesBundleIdsProvider
    {
        private readonly IPvpDataContext _context;
        
        public PvpMatchingModuleResourcesBundleIdsProvider(IPvpDataContext context)
        {
            _context = context;
        }
    
        /// <summary>
        /// Written as an iterator, so the theme name is read from the context on every enumeration
        /// rather than once at construction.
        /// </summary>
        public IEnumerable<string> BundleIds
        {
            get
            {
                yield return $"dynamic/features/pvp_bingo/themes/{_context.Event.ThemeName}/matching";
                yield return "dynamic/features/inventory/inventory_flags";
            }
        }
    }
}
