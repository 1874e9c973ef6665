/*
 * Fills postcard content asynchronously, takes a cancellation token and reports the outcome as an
 * operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Postcard.Common
{
    public interface IFillPostcardDynamicInfoCommand
    {
        Task<IOperationResult> ExecuteAsync(IPostcardContent postcardContent, CancellationToken cancellationToken);
    }
}
