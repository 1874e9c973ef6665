using BB.Features.StyleUi.Common.ErrorReporter;
using System;

namespace BB.Features.StyleUi.StyleApplying.Common
{
    /// <summary>
    /// Provides context for applying stylizer
    /// </summary>
    internal interface IStylizerExecutionContext
    {
        /// <summary>
        /// Notifies about error which occured while stylizing
        /// </summary>
        /// <param name="reason">The reason why this error occurred</param>
        /// <param name="message">Notification about the cause of the error.</param>
        /// <param name="exception">The exception that occurred</param>
        void AddError(StyleUiErrorReason reason, string message, Exception exception = null);

        /// <summary>
        /// Notifies about warning which occured while stylizing
        /// </summary>
        /// <param name="reason">The reason why this error occurred</param>
        /// <param name="message">Notification about the cause of the error.</param>
        /// <param name="exception">The exception that occurred</param>
        void AddWarning(StyleUiErrorReason reason, string message, Exception exception = null);
    }
}
