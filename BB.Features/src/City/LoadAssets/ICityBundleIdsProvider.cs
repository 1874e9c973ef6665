/*
 * Declares the lookup from a city id to the asset bundle ids that city needs.
 */
using System.Collections.Generic;

namespace BB.Features.City.LoadAssets
{
    public interface ICityBundleIdsProvider
    {
        IEnumerable<string> GetBundlesForCity(int id);
    }
}
