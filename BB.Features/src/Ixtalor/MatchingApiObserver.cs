/*
 * Logs each matching API error and reports it to the error handler under one fixed code. The
 * context reason is the error name, such as "MatchingApiError.WafRejected", and both descriptions
 * are empty. A WafRejected error is afterwards also passed to the WAF exception handler.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using IXTALOR.Matching;
using System;

namespace BB.Features.Ixtalor
{
    public class MatchingApiObserver : IMatchingApiObserver
    {
        /// <summary>
        /// The logger name is a literal string rather than nameof.
        /// </summary>
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("MatchingApiObserver");

        private readonly IErrorHandler _errorHandler;
        private readonly IWafExceptionHandler _wafExceptionHandler;

        public MatchingApiObserver(IErrorHandler errorHandler, IWafExceptionHandler wafExceptionHandler)
        {
            _errorHandler = errorHandler;
            _wafExceptionHandler = wafExceptionHandler;
        }

        /// <summary>
        /// Every error is reported as 90000. WafRejected additionally goes to the WAF handler.
        /// </summary>
        public void Error(MatchingApiError error, string message = null, Exception e = null)
        {
            Log.Warn(BB.Logging.LogCategory.Ixtalor, $"Matching api error occured {error} -> {message}", e);
            // The same code is used for every error value, and a null message becomes empty text.
            var reportableError = new ReportableError(Errors.IxtalorConnectionError, message ?? string.Empty, e)
            {
                ErrorContext = new IxtalorErrorContext($"{nameof(MatchingApiError)}.{error}", string.Empty, string.Empty)
            };
            _errorHandler.Handle(reportableError);

            if (error == MatchingApiError.WafRejected)
            {
                // The message is passed unchanged here, so it can be null.
                _wafExceptionHandler.Handle(message);
            }
        }
    }
}
