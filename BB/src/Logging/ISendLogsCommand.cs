/*
 * Sends logs from a view context through three overloads: plain, with synchronous success and fail
 * callbacks, or with async ones. The success callback takes a string, matching the
 * OperationResult<string> that is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Logging
{
    public interface ISendLogsCommand
    {
        Task<OperationResult<string>> ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);

        Task<OperationResult<string>> ExecuteAsync(
            Action<string> onSuccessAction,
            Action onFailAction,
            IViewContext viewContext,
            CancellationToken cancellationToken);

        Task<OperationResult<string>> ExecuteAsync(
            Func<string, Task> onSuccessFunc,
            Func<Task> onFailFunc,
            IViewContext viewContext,
            CancellationToken cancellationToken);
    }
}
