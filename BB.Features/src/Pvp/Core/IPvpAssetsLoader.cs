/*
 * An assets loader that can also download a given set of bundle ids, taking a token and returning
 * an operation result.
 */
using BB.Features.Resources.Remote.Assets;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Core
{
    internal interface IPvpAssetsLoader : IAssetsLoader
    {
        Task<IOperationResult> DownloadResourcesAsync(IEnumerable<string> bundlesIds, CancellationToken token);
    }
}
