/*
 * Handles matching API errors from the messaging client. Each one is logged and reported under the
 * single code Errors.IxtalorMessagingConnectionError, with a context such as
 * "MatchingApiError.WafRejected". A WafRejected error is also passed to the WAF exception handler.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using IXTALOR.Matching;
using System;
using BB.Features.Ixtalor;

namespace BB.Features.IxtalorMessaging
{
    public class IxtalorMessagingMatchingApiObserver : IMessagingMatchingApiObserver
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("MatchingApiObserver");

        private readonly IErrorHandler _errorHandler;
        private readonly IWafExceptionHandler _wafExceptionHandler;

        public IxtalorMessagingMatchingApiObserver(IErrorHandler errorHandler, IWafExceptionHandler wafExceptionHandler)
        {
            _errorHandler = errorHandler;
            _wafExceptionHandler = wafExceptionHandler;
        }

        public void Error(MessagingMatchingApiError error, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Matching api error occured {error} -> {message}", e);
            var reportableError = new ReportableError(Errors.IxtalorMessagingConnectionError, message ?? string.Empty, e)
            {
                ErrorContext = new IxtalorErrorContext($"MatchingApiError.{error}", string.Empty, string.Empty)
            };
            _errorHandler.Handle(reportableError);

            // The WAF handler runs after the error has been reported and receives the raw message,
            // which may be null.
            if (error == MessagingMatchingApiError.WafRejected)
            {
                _wafExceptionHandler.Handle(message);
            }
        }
    }
}
