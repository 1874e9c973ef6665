/*
 * Groups content views so they are disposed together, and loads such groups through
 * TransactionsFacade.CreateAllOrDisposeAsync. A cancelled load gives an OperationResult with no
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.Utils
{
    public sealed class ViewsSet<TView> : IDisposable
        where TView : IContentView
    {
        /// <summary>
        /// A shared empty set. Disposing it touches no views.
        /// </summary>
        public static readonly ViewsSet<TView> Empty = new ViewsSet<TView>(Array.Empty<TView>());

        public readonly IReadOnlyList<TView> Views;

        public ViewsSet(IReadOnlyList<TView> views) => Views = views;

        public void Dispose() => Views.ForEach(v => v.DisposeIfNotNull());
    }

    public static class ViewsSetHelper
    {
        /// <summary>
        /// Builds count loading tasks by calling loadingTaskFunc once per index as the lazy
        /// sequence is enumerated. A count of 0 gives no tasks, and a negative count throws.
        /// </summary>
        public static Task<IOperationResult<ViewsSet<TView>>> CreateAllOrDisposeAsync<TView>(
            Func<Task<IOperationResult<TView>>> loadingTaskFunc, int count, CancellationToken token)
            where TView : IContentView
            => CreateAllOrDisposeAsync(
                Enumerable.Range(0, count).Select(index => loadingTaskFunc()), token);

        public static async Task<IOperationResult<ViewsSet<TView>>> CreateAllOrDisposeAsync<TView>(
            IEnumerable<Task<IOperationResult<TView>>> loadingTasks,
            CancellationToken token)
            where TView : IContentView
        {
            var tasks = TransactionFacadeHelper.WrapTasksWithFunc(loadingTasks);
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(token, tasks);
            // A cancelled facade result becomes an OperationResult built with no value. Otherwise
            // the facade's Result list becomes the set.
            return result.IsCancelled
                ? new OperationResult<ViewsSet<TView>>()
                : new OperationResult<ViewsSet<TView>>(new ViewsSet<TView>(result.Result));
        }
    }
}
