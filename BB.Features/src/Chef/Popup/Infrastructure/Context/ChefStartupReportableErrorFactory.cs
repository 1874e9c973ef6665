/*
 * Turns a startup context into a ReportableError of type ChefStartupError. It attaches the request
 * exception and a message with the three readiness flags. The exception chain is flattened into a
 * type-name trail, the innermost exception's text and an API error code, which go into a
 * ChefStartupErrorContext alongside the cancellation flag.
 */
using System;
using System.Linq;
using System.Text;
using ApiCommunication.Exceptions;
using BB.Features.Chef.Common.ErrorContext;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.ErrorHandling;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    internal class ChefStartupReportableErrorFactory : IChefStartupReportableErrorFactory
    {
        public ReportableError Create(ChefStartupContext context,
                                      bool isCancelled)
        {
            var exception = context.RequestDataResult?.RequestException;
            var (exceptionsInfo, finalException, errorCode) = GetExceptionsInfo(exception);
            var errorContext = new ChefStartupErrorContext(context,
                                                           isCancelled,
                                                           exceptionsInfo,
                                                           finalException,
                                                           errorCode);
            var errorMessage = $"IsDataReady: {context.IsDataReady}, IsPageViewDownloaded: {context.IsPageViewDownloaded}, AreAdditionalResourcesDownloaded: {context.AreAdditionalResourcesDownloaded}";
            var error = new ReportableError(Errors.ChefStartupError, errorMessage, exception)
               .WithErrorContext(errorContext);
            return error;
        }

        /// <summary>
        /// Walks the InnerException chain from outermost to innermost. For example, an
        /// ApiResponseException wrapping an IOException yields
        /// "ApiResponseException--&gt;IOException--&gt;", the IOException's ToString, and the API
        /// exception's ErrorCode.
        /// </summary>
        private static (string exceptionsInfo, string finalException, long errorCode) GetExceptionsInfo(Exception exception)
        {
            if (exception == null)
            {
                // With no exception there is nothing to describe, so both strings are null and the
                // code is 0.
                return (null, null, 0);
            }

            Exception e = null;
            long warningCode = 0;
            var exceptionsTypesBuilder = new StringBuilder();
            while (exception != null)
            {
                e = exception;
                var exceptionInfo = exception.GetType().Name;
                switch (exception)
                {
                    case ApiResponseException responseException:
                        // Later matches overwrite earlier ones, so the deepest
                        // ApiResponseException in the chain supplies the code; without any match
                        // the code stays 0.
                        warningCode = responseException.ErrorCode;
                        break;
                }

                exceptionsTypesBuilder.Append(exceptionInfo);
                exceptionsTypesBuilder.Append("-->");

                exception = exception.InnerException;
            }

            // After the loop e holds the innermost exception, so the reported final exception is
            // the root cause; the trail always ends with a trailing "-->".
            return (exceptionsTypesBuilder.ToString(), e.ToString(), warningCode);
        }
    }
}
