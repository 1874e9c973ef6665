/*
 * Loads content views by key through the resource command and caches the loading task per key, so
 * repeated or concurrent requests for one key share a single load. Derived classes supply only the
 * resource path for a key. Dispose cancels loads still running through one shared token and
 * disposes each view whose load completed successfully.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using IXTALOR.Log;
using XLog;

namespace BB.Features.Inventory
{
    public abstract class ViewProviderBase<TKey, TView> : IViewProvider<TKey, TView> where TView : class, IContentView
    {
        static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("ViewProviderBase");

        protected ViewProviderBase(ICreateResourceCommand createResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
            _disposeTokenSource = new CancellationTokenSource();
            _pendingTasks = new Dictionary<TKey, Task<OperationResult<TView>>>();
        }

        public async Task<OperationResult<TView>> GetAsync(TKey id)
        {
            Task<OperationResult<TView>> task;
            // The lock makes the lookup and the insert one step, so two callers cannot start two
            // loads for the same key; the await happens outside the lock.
            lock (_syncRoot)
            {
                // Failed or cancelled tasks stay in the dictionary, so later calls for that key
                // get the same result and no new load starts.
                if (!_pendingTasks.TryGetValue(id, out task))
                {
                    task = CreateLoadingTaskAsync(id);
                    _pendingTasks[id] = task;
                }
            }

            return await task;
        }

        public void Dispose()
        {
            _disposeTokenSource.Cancel();
            foreach (Task<OperationResult<TView>> task in _pendingTasks.Values)
            {
                // Skips tasks that are still running, faulted or cancelled, and those whose
                // OperationResult is not completed; only views that were actually created are
                // disposed.
                if (task.Status != TaskStatus.RanToCompletion || !task.Result.IsCompleted)
                {
                    continue;
                }

                task.Result.Result.Dispose();
            }
        }

        protected abstract string GetViewPath(TKey id);

        private Task<OperationResult<TView>> CreateLoadingTaskAsync(TKey id)
        {
            string viewPath = GetViewPath(id);
            // Every load shares the provider's dispose token, so one Cancel in Dispose stops them
            // all.
            return _createResourceCommand.ExecuteAsync<TView>(viewPath, DownloadSettings.Default, _disposeTokenSource.Token);
        }

        private readonly object _syncRoot = new object();
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly CancellationTokenSource _disposeTokenSource;
        private readonly Dictionary<TKey, Task<OperationResult<TView>>> _pendingTasks;
    }
}
