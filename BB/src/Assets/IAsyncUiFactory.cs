using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Assets
{
    /// <summary>
    /// Creates views on the game's thread for callers on any thread.
    /// </summary>
    public interface IAsyncUiFactory
    {
        Task<OperationResult<TView>> CreateAsync<TView>(bool initialize = true,
            CancellationToken cancellationToken = default) where TView : IContentView;

        Task<OperationResult<TView>> CreateAsync<TView>(string path, bool initialize = true,
            CancellationToken cancellationToken = default) where TView : IContentView;
    }
}
