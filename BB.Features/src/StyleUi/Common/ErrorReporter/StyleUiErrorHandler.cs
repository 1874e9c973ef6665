/*
 * Turns style UI operation errors into reportable errors with numeric codes and a context, and
 * forwards them to an injected general error handler. Handle sends a single error.
 * HandleWithGroupId sends a batch and tags each report with one shared id. Both paths build the
 * report in CreateReportableError, which picks the error code from the reason and criticality.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.StyleUi.Common.ErrorReporter
{
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    internal class StyleUiErrorHandler : IStyleUiErrorHandler
    {
        /// <summary>
        /// Critical errors map to a code by reason; several reasons share 14800 or 14801, so the
        /// code alone does not tell them apart.
        /// </summary>
        private static readonly Dictionary<StyleUiErrorReason, int> ReasonToErrorCodesMap =
            new Dictionary<StyleUiErrorReason, int>
            {
                {StyleUiErrorReason.ApplyStyleFailed, 14800},
                {StyleUiErrorReason.NotSuitableStylizer, 14800},
                {StyleUiErrorReason.NodeNotFound, 14800},
                {StyleUiErrorReason.UnsupportedNodeType, 14801},
                {StyleUiErrorReason.UnsupportedProtocolVersion, 14801},
                {StyleUiErrorReason.InvalidOptions, 14801},
                {StyleUiErrorReason.InvalidConfig, 14801},
                {StyleUiErrorReason.ScopeDisposed, 14802},
                {StyleUiErrorReason.ObsoleteOption, 14801},
                {StyleUiErrorReason.PreloadBundleFailed, 14804},
            };

        private readonly IErrorHandler _errorHandler;

        public StyleUiErrorHandler(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void Handle(string resourcePath, StyleUiOperationError operationError)
        {
            _errorHandler.Handle(CreateReportableError(resourcePath, operationError));
        }

        /// <summary>
        /// All errors from one call share a fresh 32-hex-digit group id ("N" format), so reports
        /// from one operation can be linked.
        /// </summary>
        public void HandleWithGroupId(string resourcePath, IReadOnlyCollection<StyleUiOperationError> operationErrors)
        {
            string groupId = Guid.NewGuid().ToString("N");
            // An empty collection reports nothing; each error becomes a separate call to the inner
            // handler.
            foreach (StyleUiOperationError operationError in operationErrors)
            {
                _errorHandler.Handle(CreateReportableError(resourcePath, operationError, groupId));
            }
        }

        private static ReportableError CreateReportableError(string resourcePath, StyleUiOperationError operationError,
            string groupId = null)
        {
            // Only critical errors use the reason map, with 14801 passed as the fallback for
            // unmapped reasons; non-critical errors always get 14803. For example, a critical
            // ScopeDisposed gets 14802, but a non-critical one gets 14803. A null resourcePath or
            // groupId becomes "n/a" in the context, so single Handle calls always show "n/a" as
            // the group.
            return new ReportableError(
                errorCode: operationError.IsCritical
                    ? ReasonToErrorCodesMap.GetWithDefault(operationError.Reason, 14801)
                    : 14803,
                message: operationError.Message,
                exception: operationError.Exception
            )
            {
                ErrorContext = new StyleUiErrorContext(resourcePath ?? "n/a", operationError.Reason, groupId ?? "n/a")
            };
        }
    }
}
