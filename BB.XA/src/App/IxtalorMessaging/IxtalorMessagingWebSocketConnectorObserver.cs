/*
 * Logs WebSocket connection failures reported by IXTALOR. Each one is passed to the error handler
 * as a reportable error with code 107000, the code the HTTP communicator observer also uses. The
 * failure is told apart by a context of the form "WebSocketConnectError.<value>".
 */
using System;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Ixtalor;
using BB.Logging;
using IXTALOR.WebSockets;
using XLog;

namespace BB.App.IxtalorMessaging
{
    public class IxtalorMessagingWebSocketConnectorObserver : IWebSocketConnectorObserver
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(IxtalorMessagingWebSocketConnectorObserver));

        private readonly IErrorHandler _errorHandler;

        public IxtalorMessagingWebSocketConnectorObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void Error(WebSocketConnectError error, string message = null, Exception e = null)
        {
            Log.Warn(LogCategory.Ixtalor, $"WebSocket connection error occured {error} -> {message}", e);

            var ixtalorErrorContext = new IxtalorErrorContext($"{nameof(WebSocketConnectError)}.{error}", string.Empty, string.Empty);
            // A null message becomes an empty string; the exception may remain null.
            var reportableError = new ReportableError(107000, message ?? string.Empty, e)
            {
                ErrorContext = ixtalorErrorContext
            };

            _errorHandler.Handle(reportableError);
        }
    }
}
