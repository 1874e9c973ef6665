/*
 * Logs each web-socket connection error as a warning and reports it through the silent error
 * handler. It uses the same error code and context layout as the HTTP observer.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Ixtalor;
using BB.Logging;
using IXTALOR.WebSockets;
using XLog;

namespace BB.App.Ixtalor
{
    public class IxtalorWebSocketConnectorObserver : IWebSocketConnectorObserver
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(IxtalorWebSocketConnectorObserver));

        private readonly IErrorHandler _errorHandler;

        public IxtalorWebSocketConnectorObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void Error(WebSocketConnectError error, string message = null, System.Exception e = null)
        {
            Log.Warn(LogCategory.Ixtalor, $"WebSocket connection error occured {error} -> {message}", e);
            // The context is the enum type name and value, such as "WebSocketConnectError.X". The
            // handler must also implement ISilentErrorHandler, since the cast throws otherwise.
            var ixtalorError = new ReportableError(90000, message ?? string.Empty, e)
            {
                ErrorContext = new IxtalorErrorContext($"{nameof(WebSocketConnectError)}.{error}", string.Empty, string.Empty)
            };
            ((ISilentErrorHandler)_errorHandler).Handle(ixtalorError);
        }
    }
}
