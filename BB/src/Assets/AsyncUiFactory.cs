/*
 * Builds UI views away from the caller's thread by handing a view-creation delegate to the
 * injected thread environment's task scheduler, and wraps the outcome in an OperationResult. The
 * two public overloads differ only in whether a path is passed on to the wrapped IUiFactory. Both
 * go through CreateInternalAsync, which returns a filled result on success and an empty result
 * when the control can't be resolved or when a failure comes after cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne.Threading;

namespace BB.Assets
{
    public class AsyncUiFactory : IAsyncUiFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IThreadEnvironment _threadEnvironment;

        public AsyncUiFactory(IUiFactory uiFactory, IThreadEnvironment threadEnvironment)
        {
            _uiFactory = uiFactory;
            _threadEnvironment = threadEnvironment;
        }

        public Task<OperationResult<TView>> CreateAsync<TView>(bool initialize = true,
            CancellationToken cancellationToken = default) where TView : IContentView
        {
            return CreateInternalAsync(() => _uiFactory.Create<TView>(initialize), cancellationToken);
        }

        public Task<OperationResult<TView>> CreateAsync<TView>(string path, bool initialize = true,
            CancellationToken cancellationToken = default) where TView : IContentView
        {
            return CreateInternalAsync(() => _uiFactory.Create<TView>(path, initialize), cancellationToken);
        }

        private async Task<OperationResult<TView>> CreateInternalAsync<TView>(Func<TView> viewFactory,
            CancellationToken cancellationToken) where TView : IContentView
        {
            try
            {
                // DenyChildAttach stops tasks started inside the factory from attaching as
                // children of this task. ConfigureAwait(false) lets the result be built on
                // whichever thread completes it.
                var ui = await Task.Factory
                    .StartNew(viewFactory, cancellationToken, TaskCreationOptions.DenyChildAttach,
                        _threadEnvironment.TaskScheduler)
                    .ConfigureAwait(false);
                return new OperationResult<TView>(ui);
            }
            catch (ControlResolvingException)
            {
                return new OperationResult<TView>();
            }
            catch
            {
                // A token cancelled before the task starts makes the await throw
                // TaskCanceledException, which lands here and becomes an empty result; any failure
                // without cancellation is rethrown.
                if (cancellationToken.IsCancellationRequested)
                    return new OperationResult<TView>();
                throw;
            }
        }
    }
}
