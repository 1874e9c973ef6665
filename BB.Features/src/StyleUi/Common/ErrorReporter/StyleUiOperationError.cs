/*
 * Result of a StyleUi operation and its errors. The operation succeeds unless at least one error
 * is critical, and errors default to critical. So a list holding only non-critical errors gives
 * IsSuccess true and HasErrors true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.StyleUi.Common.ErrorReporter
{
    public class StyleUiOperation
    {
	    public readonly bool IsSuccess;
	    public readonly IReadOnlyCollection<StyleUiOperationError> Errors;

        public StyleUiOperation(IReadOnlyCollection<StyleUiOperationError> errors = null)
        {
            IsSuccess = errors == null || !errors.Any(e => e.IsCritical);
            // Null becomes an empty array, so Errors and HasErrors never need a null check.
            Errors = errors ?? Array.Empty<StyleUiOperationError>();
        }

        public bool HasErrors => Errors.Count > 0;
    }

    public class StyleUiOperationError
    {
        public readonly StyleUiErrorReason Reason;
        public readonly string Message;
        public readonly Exception Exception;
        public readonly bool IsCritical;

        public StyleUiOperationError(StyleUiErrorReason reason, string message, Exception exception = null, bool isCritical = true)
        {
            Reason = reason;
            Message = message;
            Exception = exception;
            IsCritical = isCritical;
        }
    }
}
