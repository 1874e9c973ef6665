/*
 * Turns delivery failures reported by the IXTALOR client into logged warnings and reportable
 * errors passed to the injected error handler. DeliveryError picks a code from the reason and
 * attaches an IxtalorErrorContext naming that reason, while Terminated only logs.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using IXTALOR;
using System;

namespace BB.Features.Ixtalor
{
    public class IxtalorDeliveryObserver : IDeliveryObserver
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(IxtalorDeliveryObserver));

        private readonly IErrorHandler _errorHandler;

        public IxtalorDeliveryObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void DeliveryError(DeliveryErrorReason reason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Message Delivery Error {reason} -> {message}", e);
            // Unknown maps to 90015 and every other reason to 90009; the context's Error becomes
            // text such as "DeliveryErrorReason.Unknown" with empty descriptions.
            int cmpErrorCode = (reason == DeliveryErrorReason.Unknown)
                ? 90015
                : 90009;
            // A null message is reported as an empty string.
            _errorHandler.Handle(new ReportableError(cmpErrorCode, message ?? string.Empty, e)
            {
				ErrorContext=new IxtalorErrorContext($"{nameof(DeliveryErrorReason)}.{reason}",string.Empty,string.Empty)
            });
        }

        public void Terminated(string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, "Terminated -> " + message, e);
        }
    }
}
