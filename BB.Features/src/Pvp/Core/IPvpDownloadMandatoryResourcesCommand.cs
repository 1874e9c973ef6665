/*
 * Downloads the mandatory PvP resources, takes a cancellation token and returns an operation
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Pvp.Core
{
    internal interface IPvpDownloadMandatoryResourcesCommand
    {
        Task<IOperationResult> ExecuteAsync(CancellationToken token);
    }
}
