/*
 * Reports messaging listener failures to the injected error handler with one fixed code per
 * callback: 107021 for connection failures, 107022 for message decode failures and 107023 for
 * message-type decode failures. No error context is attached and nothing is logged here.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Messaging;
using BB.IxtalorMessaging;
using System;

namespace BB.Features.IxtalorMessaging
{
    public class IxtalorMessagingListenerObserver : IIxtalorMessagingListenerObserver
    {
        private readonly IErrorHandler _errorHandler;

        public IxtalorMessagingListenerObserver(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void ConnectionFailed(MessagingState state, Exception exception)
        {
            _errorHandler.Handle(new ReportableError(
                107021,
                $"Connection failed. State - {state}",
                exception));
        }

        public void MessageDecodeFailed(string payload, Exception exception)
        {
            // The raw payload is appended to the message text; a null payload appends nothing.
            _errorHandler.Handle(new ReportableError(
                107022,
                "Failed to decode message: " + payload,
                exception));
        }

        public void MessageTypeDecodeFailed(string payload, Exception exception)
        {
            _errorHandler.Handle(new ReportableError(
                107023,
                "Failed to decode message: " + payload,
                exception));
        }
    }
}
