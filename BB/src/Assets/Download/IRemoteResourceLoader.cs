/*
 * Loads a view of a type bound to IContentView from a path and returns it inside an
 * OperationResult. One overload adds an initialize flag, and IsLoaded reports whether a path has
 * already been loaded.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Assets.Download
{
    /// <summary>
    /// Loads views whose resources are downloaded on demand.
    /// </summary>
    public interface IRemoteResourceLoader
    {
        Task<OperationResult<TResource>> LoadAsync<TResource>(string path, CancellationToken token)
            where TResource : IContentView;

        Task<OperationResult<TResource>> LoadAsync<TResource>(string path, bool initialize, CancellationToken token)
            where TResource : IContentView;

        bool IsLoaded(string path);
    }
}
