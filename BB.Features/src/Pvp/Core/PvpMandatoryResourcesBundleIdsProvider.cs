/*
 * Returns one fixed bundle id for every theme; themeName is not used.
 */
using System.Collections.Generic;

namespace BB.Features.Pvp.Core
{
    internal class PvpMandatoryResourcesBundleIdsProvider : IPvpMandatoryResourcesBundleIdsProvider
    {
        public IEnumerable<string> GetBundleIds(string themeName)
        {
            yield return "dynamic/features/inventory/inventory_flags";
        }
    }
}
