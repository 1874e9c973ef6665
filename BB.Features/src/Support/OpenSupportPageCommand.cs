/*
 * Sends device logs under a timeout and then opens the support page in the browser, passing the
 * resulting log id and an error code to the URI provider. SendLogAsync turns a timeout or an
 * incomplete send into an empty log id so the page still opens. On cancellation it returns a
 * parameterless result instead, which ExecuteAsync checks before browsing. The timeout is read
 * once from the send-logs settings at construction.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Environment;
using BB.Logging;
using Core;
using Core.Utils;

namespace BB.Features.Support
{
    public class OpenSupportPageCommand : IOpenSupportPageCommand
    {
        /// <summary>
        /// Zero never reaches the URI, because the provider appends errorCode only when it is
        /// positive.
        /// </summary>
        private const int DefaultErrorCode = 0;
        private const string DefaultLogId = "";

        private readonly int _sendLogTimeoutMs;
        private readonly ISendLogsCommand _sendLogsCommand;
        private readonly IBrowser _browser;
        private readonly ISupportUriProvider _uriProvider;
        
        public OpenSupportPageCommand(
            ISendLogsCommand sendLogsCommand,
            IBrowser browser,
            ISupportUriProvider uriProvider,
            ISendLogsSettings sendLogsSettings)
        {
            _sendLogsCommand = sendLogsCommand;
            _browser = browser;
            _uriProvider = uriProvider;
            _sendLogTimeoutMs = sendLogsSettings.SendLogTimeoutMs;
        }


        public Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            return ExecuteAsync(DefaultErrorCode, viewContext, cancellationToken);
        }

        public async Task ExecuteAsync(int errorCode, IViewContext viewContext, CancellationToken cancellationToken)
        {
            var operationResult = await SendLogAsync(viewContext, cancellationToken);
            if (operationResult.IsCompleted)
            {
                var logId = operationResult.Result;
                _browser.BrowseUri(_uriProvider.GetUri(errorCode, logId));
            }
        }

        private async Task<OperationResult<string>> SendLogAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            try
            {
                var operationResult = await _sendLogsCommand.ExecuteAsync(viewContext, cancellationToken)
                    .WithTimeout(TimeSpan.FromMilliseconds(_sendLogTimeoutMs), cancellationToken);

                // Checked after the await so that a cancelled token overrides a completed send.
                if (cancellationToken.IsCancellationRequested)
                {
                    return new OperationResult<string>();
                }

                return !operationResult.IsCompleted 
                    ? new OperationResult<string>(DefaultLogId) 
                    : operationResult;
            }
            catch (TimeoutException)
            {
                // A timeout still yields a result carrying a log id, so the page opens without a
                // log reference.
                return new OperationResult<string>(DefaultLogId);
            }
        }
    }
}
