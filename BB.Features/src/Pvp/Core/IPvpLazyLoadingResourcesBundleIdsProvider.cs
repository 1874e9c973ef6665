/*
 * Lists the bundle ids of PvP resources that are loaded lazily.
 */
using System.Collections.Generic;

namespace BB.Features.Pvp.Core
{
    internal interface IPvpLazyLoadingResourcesBundleIdsProvider
    {
        IEnumerable<string> BundleIds { get; }
    }
}
