/*
 * Initializes an array of bundles under a cancellation token, returns an IOperationResult, and
 * exposes download statistics.
 */
using BB.Features.Resources.Remote.Models;
using Core;
using RemoteResources;
using System.Threading;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceBundlesInitializer
    {
        IOperationResult Initialize(RemoteResourceBundle<string, RemoteResourcePackage>[] bundles, CancellationToken cancellation);
        RemoteResourceDownloadStatistics Statistics { get; }
    }
}
