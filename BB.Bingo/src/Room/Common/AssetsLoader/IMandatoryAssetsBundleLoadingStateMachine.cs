/*
 * Two providers of asset bundle id lists, an internal one for mandatory bundles and a public one
 * for optional bundles.
 */
using System.Collections.Generic;

namespace BB.Bingo.Room.Common.AssetsLoader
{
    internal interface IMandatoryAssetsBundleIdsProvider
    {
        IEnumerable<string> GetMandatoryBundleIds();
    }

    public interface IOptionalAssetsBundleIdsProvider
    {
        IEnumerable<string> GetOptionalBundleIds();
    }
}
