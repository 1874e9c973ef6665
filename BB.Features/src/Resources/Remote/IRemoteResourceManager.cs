/*
 * Asks whether a bundle, a set of bundles, or a path has been downloaded.
 */
using System.Collections.Generic;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceManager
    {
        bool IsDownloaded(string bundleId);
        bool IsDownloaded(IEnumerable<string> bundleIds);
        bool IsDownloadedByPath(string path);
    }
}
