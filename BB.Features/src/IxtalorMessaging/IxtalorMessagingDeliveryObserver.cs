/*
 * Logs messaging delivery failures and reports them to the injected error handler with an
 * IxtalorErrorContext naming the reason. Terminated is only logged and produces no report.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using IXTALOR;
using System;
using BB.Features.Ixtalor;

namespace BB.Features.IxtalorMessaging
{
    public class IxtalorMessagingDeliveryObserver : IDeliveryObserver
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(IxtalorMessagingDeliveryObserver));

        private readonly IErrorHandler _errorHandler;

        public IxtalorMessagingDeliveryObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void DeliveryError(DeliveryErrorReason reason, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Message Delivery Error {reason} -> {message}", e);
            // Unknown maps to 107015 and any other reason to 107009; the context Error reads like
            // "DeliveryErrorReason.Unknown" with empty descriptions.
            int cmpErrorCode = (reason == DeliveryErrorReason.Unknown)
                ? 107015
                : 107009;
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
