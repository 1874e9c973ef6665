using System.Collections.Generic;
using BB.Features.Facelift.World.Islands.Models;

namespace BB.Features.Facelift.World.Islands
{
    /// <summary>
    /// The island loader's name for the resolver's bundle ids.
    /// </summary>
    internal static class IslandAssetBundleResolverExtensions
    {
        public static IEnumerable<string> GetBundles(this IIslandAssetBundleResolver resolver, IslandModel model) =>
            resolver.GetBundleIds(model);
    }
}
