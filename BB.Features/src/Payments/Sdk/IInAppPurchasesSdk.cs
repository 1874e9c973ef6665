/*
 * Contract whose only member initializes asynchronously and returns a Core operation result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Payments.Sdk
{
    public interface IInAppPurchasesSdk
    {
        Task<Core.IOperationResult> InitializeAsync(CancellationToken token);
    }
}
