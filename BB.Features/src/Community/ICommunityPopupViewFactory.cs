/*
 * Declares a cancellable asynchronous factory that yields the community popup view wrapped in an
 * OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Community.Views;
using Core;

namespace BB.Features.Community
{
    public interface ICommunityPopupViewFactory
    {
        Task<OperationResult<ICommunityPopupView>> CreatePopupViewAsync(CancellationToken token);
    }
}
