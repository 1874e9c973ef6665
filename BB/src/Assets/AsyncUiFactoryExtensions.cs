using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Assets
{
    /// <summary>
    /// The call form of BB.App's Facelift islands: the cancellation token named token.
    /// </summary>
    public static class AsyncUiFactoryExtensions
    {
        public static Task<OperationResult<TView>> CreateAsync<TView>(this IAsyncUiFactory factory, string path,
            CancellationToken token) where TView : IContentView =>
            factory.CreateAsync<TView>(path, cancellationToken: token);
    }
}
