/*
 * Preloads Blast resources asynchronously and reports success or failure as an IOperationResult;
 * the token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Blast.Common.Factories
{
    internal interface IBlastResourcesLoader
    {
        Task<IOperationResult> PreloadResourcesAsync(CancellationToken cancellationToken);
    }
}
