/*
 * Bridges IXTALOR connection callbacks to logging and error reporting. Every callback first logs a
 * warning. ReconnectFailed and ErrorOccurred then choose a numeric code and go through
 * HandleError, which wraps the code, message and exception in a ReportableError with an
 * IxtalorErrorContext and hands it to the injected error handler. Reconnect is only logged, not
 * reported.
 */
using BB.Features.ErrorHandling;
using IXTALOR;
using System;
using BB.Features.Ixtalor;

namespace BB.Features.IxtalorMessaging
{
    /// <summary>
    /// Reports messaging connection failures under the 107xxx codes. The same structure in the Ixtalor
    /// namespace uses 90xxx.
    /// </summary>
    public class IxtalorMessagingConnectionObserver : IConnectionObserver
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(IxtalorMessagingConnectionObserver));

        private readonly IErrorHandler _errorHandler;

        public IxtalorMessagingConnectionObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void Reconnect(ReconnectReason reason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Reconnect occured {reason} -> {message}", e);
        }

        public void ReconnectFailed(ReconnectReason reason, ReconnectErrorReason errorReason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Reconnect failed {reason} -> {errorReason}, {message}", e);
            // MaxReconnectsReached gives 107017; any other error reason gives 107012.
            int errorCode = (errorReason == ReconnectErrorReason.MaxReconnectsReached)
                ? 107017
                : 107012;
            // The caller's message is passed as the second description and the message argument is
            // null, so the reported error text is empty and the message ends up in
            // ErrorDescription2.
            HandleError(errorCode, $"{nameof(ReconnectReason)}.{reason}", $"{nameof(ReconnectErrorReason)}.{errorReason}", message, null, e);
        }

        public void ErrorOccurred(ErrorReason reason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Error occured {reason} -> {message}", e);
            int errorCode;
            // PingTimeout and Unknown get their own codes from Errors; every other reason falls
            // back to IxtalorMessagingError.
            switch (reason)
            {
                case ErrorReason.PingTimeout:
                    errorCode = Errors.IxtalorMessagingCommunicationProtocolErrorOccured;
                    break;
                case ErrorReason.Unknown:
                    errorCode = Errors.IxtalorMessagingCommunicationSenderTerminated;
                    break;
                default:
                    errorCode = Errors.IxtalorMessagingError;
                    break;
            }
            HandleError(errorCode, $"{nameof(ErrorReason)}.{reason}", null, null, message, e);
        }

        /// <summary>
        /// Null descriptions and a null message become empty strings, so neither the context nor
        /// the error carries null text.
        /// </summary>
        private void HandleError(int errorCode, string reason, string description1, string description2, string message, Exception e)
        {
            var reportableError = new ErrorHandling.ErrorReporter.ReportableError(errorCode, message ?? string.Empty, e)
            {
                ErrorContext = new IxtalorErrorContext(reason, description1 ?? string.Empty, description2 ?? string.Empty)
            };
            _errorHandler.Handle(reportableError);
        }
    }
}
