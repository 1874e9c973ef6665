/*
 * Supplies the duel screen bundle id as a template: the doubled braces yield a literal {0} where
 * the theme name sits.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Duel
{
    internal class PvpDuelResourcesBundleIdsProvider : IPvpModuleResourcesBundleIdsProvider
    {
        public IEnumerable<string> BundleIds
        {
            get
            {
                yield return $"dynamic/features/pvp_bingo/themes/{{0}}/duel/duel_screen";
            }
        }
    }
}
