/*
 * Sends logs while a spinner overlay covers the given view, then runs a success callback with the
 * result string or a fail callback, and returns the send result either way. The two shorter
 * overloads adapt no-op or synchronous callbacks into the task-returning form used by the third.
 */
using BB.Controllers;
using BB.Logging;
using Core.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Http;

namespace BB.Features.Logging
{
    internal class SendLogsCommand : ISendLogsCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly LogSenderFacade _logSenderFacadeFactory;

        public SendLogsCommand(IOverlayFactory overlayFactory, LogSenderFacade logSenderFacadeFactory)
        {
            _overlayFactory = overlayFactory;
            _logSenderFacadeFactory = logSenderFacadeFactory;
        }

        public Task<OperationResult<string>> ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken) =>
            ExecuteAsync(_ => TaskUtils.CompletedTask, () => TaskUtils.CompletedTask, viewContext, cancellationToken);

        public Task<OperationResult<string>> ExecuteAsync(Action<string> onSuccessAction, Action onFailAction, IViewContext viewContext, CancellationToken cancellationToken) =>
            ExecuteAsync(s =>
            {
                onSuccessAction(s);
                return TaskUtils.CompletedTask;
            }, () =>
            {
                onFailAction();
                return TaskUtils.CompletedTask;
            }, viewContext, cancellationToken);

        public async Task<OperationResult<string>> ExecuteAsync(Func<string, Task> onSuccessFunc, Func<Task> onFailFunc, IViewContext viewContext, CancellationToken cancellationToken)
        {
            OperationResult<string> sendLogOperation;

            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                // The overlay is disposed when this block ends, so the spinner is gone before any
                // callback runs. It is also disposed if SendAsync throws, and in that case no
                // callback runs.
                sendLogOperation = await _logSenderFacadeFactory.SendAsync(cancellationToken);
            }

            if (sendLogOperation.IsCompleted)
            {
                await onSuccessFunc(sendLogOperation.Result);
            }
            else
            {
                await onFailFunc();
            }

            // The chosen callback has already been awaited, so callers get the result only after
            // it finishes.
            return sendLogOperation;
        }
    }
}
