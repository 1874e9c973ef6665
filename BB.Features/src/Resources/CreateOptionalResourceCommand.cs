/*
 * Wraps an ICreateResourceCommand so that a resource that fails to load is treated as optional
 * rather than fatal. Every ExecuteAsync overload forwards its arguments unchanged to the matching
 * overload of the inner command, wrapped in a lambda. CreateOptionalAsync runs that lambda inside
 * a try block. A ContentException is logged at info level and turned into a new OperationResult
 * built with no arguments. Any other exception type propagates to the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core;
using XLog;

namespace BB.Features.Resources
{
    public class CreateOptionalResourceCommand : ICreateOptionalResourceCommand
    {
        private static readonly Logger Log = XLog.LogManager.Default.GetLogger(nameof(CreateOptionalResourceCommand), BB.Logging.LogCategory.Application);
        
        private readonly ICreateResourceCommand _createResourceCommand;

        public CreateOptionalResourceCommand(ICreateResourceCommand createResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
        }
        
        /// <summary>
        /// The lambda matters because it defers the inner call into the try block of
        /// CreateOptionalAsync. That way, both a synchronous throw from the inner call and a
        /// faulted await are caught there.
        /// </summary>
        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(DownloadSettings settings, CancellationToken token) where TResource : IContentView =>
            CreateOptionalAsync<TResource>(() => _createResourceCommand.ExecuteAsync<TResource>(settings, token));

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(DownloadSettings settings, IViewContext viewContext, CancellationToken token) where TResource : IContentView =>
            CreateOptionalAsync<TResource>(() => _createResourceCommand.ExecuteAsync<TResource>(settings, viewContext, token));

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, DownloadSettings settings, CancellationToken token) where TResource : IContentView =>
            CreateOptionalAsync<TResource>(() => _createResourceCommand.ExecuteAsync<TResource>(path, settings, token));

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where TResource : IContentView =>
            CreateOptionalAsync<TResource>(() => _createResourceCommand.ExecuteAsync<TResource>(path, settings, viewContext, token));

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, bool initialize, DownloadSettings settings, CancellationToken token) where TResource : IContentView =>
            CreateOptionalAsync<TResource>(() => _createResourceCommand.ExecuteAsync<TResource>(path, initialize, settings, token));

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, bool initialize, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where TResource : IContentView =>
            CreateOptionalAsync<TResource>(() => _createResourceCommand.ExecuteAsync<TResource>(path, initialize, settings, viewContext, token));

        /// <summary>
        /// Only ContentException is caught. Callers get the empty result back instead of an
        /// exception, so they must inspect the result rather than assume the resource was created.
        /// </summary>
        private static async Task<OperationResult<TResource>> CreateOptionalAsync<TResource>(System.Func<Task<OperationResult<TResource>>> createFunc)
            where TResource : IContentView
        {
            try
            {
                return await createFunc();
            }
            catch (ContentException e)
            {
                Log.Info("Unable to create optional view: " + e.Message);
                return new OperationResult<TResource>();
            }
        }
    }
}
