/*
 * Passes an error to the wrapped handler, then raises ErrorHandled with the same error.
 */
using System;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Resources.Remote
{
    internal sealed class RemoteResourceErrorHandler : IRemoteResourceErrorHandler
    {
        /// <summary>
        /// Starts with an empty handler, so invoking the event needs no null check.
        /// </summary>
        public event Action<ReportableError> ErrorHandled = e => { };
        
        private readonly IErrorHandler _errorHandler;
        
        public RemoteResourceErrorHandler(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void Handle(ReportableError error)
        {
            // Runs first; if it throws, ErrorHandled is not raised.
            _errorHandler.Handle(error);
            ErrorHandled(error);
        }
    }
}
