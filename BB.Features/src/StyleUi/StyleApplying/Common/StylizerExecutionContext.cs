/*
 * Collects errors and warnings raised while stylizing into one list, in the order they occur, and
 * wraps that list in a StyleUiOperation when CreateResult is called.
 */
namespace BB.Features.StyleUi.StyleApplying.Common
{
    using System;
    using System.Collections.Generic;

    using BB.Features.StyleUi.Common.ErrorReporter;

    internal class StylizerExecutionContext : IStylizerExecutionContext
    {
        private readonly List<StyleUiOperationError> _errors = new List<StyleUiOperationError>();

        public StyleUiOperation CreateResult()
        {
            return new StyleUiOperation(_errors);
        }

        public void AddError(StyleUiErrorReason reason, string message, Exception exception = null)
        {
            // The final flag marks an error. Warnings pass false, so both kinds share the same
            // list.
            _errors.Add(new StyleUiOperationError(reason, message, exception, true));
        }

        public void AddWarning(StyleUiErrorReason reason, string message, Exception exception = null)
        {
            _errors.Add(new StyleUiOperationError(reason, message, exception, false));
        }
    }
}
