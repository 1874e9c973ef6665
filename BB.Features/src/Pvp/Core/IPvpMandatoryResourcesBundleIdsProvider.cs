/*
 * Lists the mandatory PvP resource bundle ids for a theme name.
 */
using System.Collections.Generic;

namespace BB.Features.Pvp.Core
{
    internal interface IPvpMandatoryResourcesBundleIdsProvider
    {
        IEnumerable<string> GetBundleIds(string themeName);
    }
}
