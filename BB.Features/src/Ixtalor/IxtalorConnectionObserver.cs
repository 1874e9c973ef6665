/*
 * Receives connection events from the IXTALOR client and logs each one as a warning. Reconnect
 * failures and errors are also turned into reportable errors with numeric codes. ReconnectFailed
 * and ErrorOccurred choose a code and build reason strings such as "ErrorReason.PingTimeout". They
 * pass these to HandleError, which wraps them in a ReportableError with an IxtalorErrorContext and
 * hands it to the injected error handler. The two paths place the caller's message differently:
 * reconnect failures put it in the second description, errors put it in the reported text.
 */
using BB.Features.ErrorHandling;
using IXTALOR;
using System;

namespace BB.Features.Ixtalor
{
    public class IxtalorConnectionObserver : IConnectionObserver
    {
        /// <summary>
        /// One logger named after the class, shared by every instance.
        /// </summary>
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(IxtalorConnectionObserver));

        /// <summary>
        /// Receives every ReportableError built here and is assigned once, in the constructor.
        /// </summary>
        private readonly IErrorHandler _errorHandler;

        public IxtalorConnectionObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Only logged, never reported.
        /// </summary>
        public void Reconnect(ReconnectReason reason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Reconnect occured {reason} -> {message}", e);
        }

        public void ReconnectFailed(ReconnectReason reason, ReconnectErrorReason errorReason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Reconnect failed {reason} -> {errorReason}, {message}", e);
            // MaxReconnectsReached maps to 90017. Other failures map to 90012.
            int errorCode = (errorReason == ReconnectErrorReason.MaxReconnectsReached)
                ? 90017
                : 90012;
            // The message takes the second description slot. The error text is left empty.
            HandleError(errorCode, $"{nameof(ReconnectReason)}.{reason}", $"{nameof(ReconnectErrorReason)}.{errorReason}", message, null, e);
        }

        public void ErrorOccurred(ErrorReason reason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Error occured {reason} -> {message}", e);
            int errorCode;
            // PingTimeout maps to 90019, Unknown to 90020, and anything else to 90013.
            switch (reason)
            {
                case ErrorReason.PingTimeout:
                    errorCode = Errors.IxtalorCommunicationProtocolErrorOccured;
                    break;
                case ErrorReason.Unknown:
                    errorCode = Errors.IxtalorCommunicationSenderTerminated;
                    break;
                default:
                    errorCode = Errors.IxtalorError;
                    break;
            }
            // Both descriptions are passed as null and become empty strings. For example,
            // PingTimeout with message "lost" is reported with reason "ErrorReason.PingTimeout"
            // and text "lost".
            HandleError(errorCode, $"{nameof(ErrorReason)}.{reason}", null, null, message, e);
        }

        /// <summary>
        /// Null descriptions and a null message are replaced by empty strings, so neither the error
        /// nor its context carries null text.
        /// </summary>
        private void HandleError(int errorCode, string reason, string description1, string description2, string message, Exception e)
        {
            var reportableError = new ErrorHandling.ErrorReporter.ReportableError(errorCode, message ?? string.Empty, e)
            {
                ErrorContext = new IxtalorErrorContext(reason, description1 ?? string.Empty, description2 ?? string.Empty)
            };
            // Runs synchronously after logging, so any exception thrown by the handler propagates
            // to the caller of the observer method.
            _errorHandler.Handle(reportableError);
        }
    }
}
