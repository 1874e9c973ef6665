/*
 * Adds a user-visible popup on top of the base silent error handling. An error is first handled by
 * the base class, and the popup is shown afterwards only if the token has not been cancelled by
 * then. The popup command receives the error's code, the view context, the token and a message.
 * Both public overloads lead into one private method and differ only in whether the caller
 * supplies the message.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;

namespace BB.Features.ErrorHandling
{
    public class ErrorHandler : SilentErrorHandler, IErrorHandler
    {
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;

        /// <summary>
        /// The reporters, the silent log command and the settings go to the base class; only the
        /// popup command is kept here.
        /// </summary>
        public ErrorHandler(IEnumerable<IErrorReporter> reporters, IShowErrorPopupCommand showErrorPopupCommand, ISilentSendLogsCommand silentSendLogsCommand, IErrorReporterSettings errorReporterSettings)
        : base(reporters, silentSendLogsCommand, errorReporterSettings)
        {
            _showErrorPopupCommand = showErrorPopupCommand;
        }

        public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken cancellationToken)
        {
            return HandleWithErrorPopupInternalAsync(error, viewContext, cancellationToken, string.Empty);
        }
        
        public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken cancellationToken, string message)
        {
            return HandleWithErrorPopupInternalAsync(error, viewContext, cancellationToken, message);
        }
        
        private async Task HandleWithErrorPopupInternalAsync(ReportableError error, IViewContext viewContext, CancellationToken cancellationToken, string message)
        {
            await HandleInternalAsync(error, cancellationToken);

            // A cancellation that arrives after base handling skips the popup, but the base
            // handling has already run.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await _showErrorPopupCommand.ExecuteAsync(error.ErrorCode, viewContext, cancellationToken, message);
        }
    }
}
