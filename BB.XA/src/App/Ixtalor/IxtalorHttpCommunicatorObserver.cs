/*
 * Receives HTTP tunnel and handshake failures, logs each one as a warning and passes it to the
 * silent error handler as a reportable error. Both public methods build a context string from the
 * enum type name and value, then share HandleError.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Ixtalor;
using BB.Logging;
using IXTALOR.WebSockets;
using XLog;

namespace BB.App.Ixtalor
{
    public class IxtalorHttpCommunicatorObserver : IHttpCommunicatorObserver
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(IxtalorHttpCommunicatorObserver));

        private readonly IErrorHandler _errorHandler;

        public IxtalorHttpCommunicatorObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void TunnelError(HttpTunnelError error, string message = null, System.Exception e = null)
        {
            Log.Warn(LogCategory.Ixtalor, $"Tunnel error occured {error} -> {message}", e);
            HandleError($"{nameof(HttpTunnelError)}.{error}", message, e);
        }

        public void HandshakeError(HttpHandshakeError error, string message = null, System.Exception e = null)
        {
            Log.Warn(LogCategory.Ixtalor, $"Handshake error occured {error} -> {message}", e);
            HandleError($"{nameof(HttpHandshakeError)}.{error}", message, e);
        }

        /// <summary>
        /// For value X of HttpTunnelError, the context is "HttpTunnelError.X". A null message
        /// becomes an empty string. The injected handler must also implement ISilentErrorHandler,
        /// or the cast throws InvalidCastException.
        /// </summary>
        private void HandleError(string contextError, string message = null, System.Exception e = null)
        {
            var error = new ReportableError(90000, message ?? string.Empty, e)
            {
                ErrorContext = new IxtalorErrorContext(contextError, string.Empty, string.Empty)
            };
            ((ISilentErrorHandler)_errorHandler).Handle(error);
        }
    }
}
