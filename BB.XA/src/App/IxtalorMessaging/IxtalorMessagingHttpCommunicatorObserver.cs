/*
 * Receives HTTP tunnel and handshake failures from IXTALOR. Each failure is logged as a warning
 * and passed to the error handler as a reportable error with code 107000. Its error context names
 * the enum type and value, so both kinds share one code but can still be told apart.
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
    public class IxtalorMessagingHttpCommunicatorObserver : IHttpCommunicatorObserver
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("IxtalorMessagingHttpCommunicatorObserver");

        private readonly IErrorHandler _errorHandler;

        public IxtalorMessagingHttpCommunicatorObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void TunnelError(HttpTunnelError error, string message = null, Exception e = null)
        {
            Log.Warn(LogCategory.Ixtalor, $"Tunnel error occured {error} -> {message}", e);

            // The context string joins type name and value, so a tunnel error value V becomes
            // "HttpTunnelError.V".
            HandleError($"{nameof(HttpTunnelError)}.{error}", message, e);
        }

        public void HandshakeError(HttpHandshakeError error, string message = null, Exception e = null)
        {
            Log.Warn(LogCategory.Ixtalor, $"Handshake error occured {error} -> {message}", e);

            HandleError($"{nameof(HttpHandshakeError)}.{error}", message, e);
        }

        private void HandleError(string contextError, string message = null, Exception e = null)
        {
            // Only the first context field carries information; the other two are always empty
            // strings here.
            var ixtalorErrorContext = new IxtalorErrorContext(contextError, string.Empty, string.Empty);
            // A null message becomes an empty string; the exception is passed on as is and may be
            // null.
            var reportableError = new ReportableError(107000, message ?? string.Empty, e)
            {
                ErrorContext = ixtalorErrorContext
            };

            _errorHandler.Handle(reportableError);
        }
    }
}
