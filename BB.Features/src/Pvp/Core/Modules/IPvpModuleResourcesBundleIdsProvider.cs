/*
 * Lists the resource bundle ids that a PvP module needs.
 */
using System.Collections.Generic;

namespace BB.Features.Pvp.Core.Modules
{
    internal interface IPvpModuleResourcesBundleIdsProvider
    {
        IEnumerable<string> BundleIds { get; }
    }
}
