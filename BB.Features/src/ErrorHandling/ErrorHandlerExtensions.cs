using System;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.ErrorHandling
{
    public static class ErrorHandlerExtensions
    {
        /// <summary>
        /// Reports a client failure that no more specific code names, with the exception and its message.
        /// </summary>
        public static void Handle(this ISilentErrorHandler errorHandler, Exception exception, string message)
        {
            errorHandler.Handle(new ReportableError(ErrorCode.UnexpectedError, message, exception));
        }
    }
}
