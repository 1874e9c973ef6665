/*
 * Reports slot errors and disconnects once, and forwards logout, retry and resume notices to the
 * shared error handler. HandleError and HandleDisconnect share the IsErrorHandled flag. Whichever
 * runs first logs and raises its event, ErrorOccured or SlotDisconnected, and later calls to
 * either are ignored. Nothing in this class clears the flag. The logout, retry and resume methods
 * ignore the flag and pass a ReportableError with a fixed code to IErrorHandler on every call.
 */
using System;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Slots.Common.Networking
{
    /// <inheritdoc cref="ISlotErrorHandler" />
    /// <inheritdoc cref="ISlotErrorReporter" />
    public class SlotErrorProcessor : ISlotErrorHandler, ISlotErrorReporter
    {
        private readonly object _lock;
        private readonly IErrorHandler _errorHandler;
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("SlotErrorProcessor");

        public SlotErrorProcessor(IErrorHandler errorHandler)
        {
            _lock = new object();
            _errorHandler = errorHandler;
        }

        /// <inheritdoc />
        public bool IsErrorHandled { get; private set; }

        /// <inheritdoc />
        public void HandleError(int code, string message)
        {
            HandleError(code, message, null);
        }

        /// <inheritdoc />
        public void HandleError(int code, string message, Exception exception)
        {
            // The check outside the lock skips locking once the flag is set. The second check
            // inside the lock stops two threads that both passed the first check from raising the
            // event twice.
            if (IsErrorHandled == false)
            {
                lock (_lock)
                {
                    if (IsErrorHandled == false)
                    {
                        // The flag is set before logging and invoking, so a handler that calls
                        // back into this class on the same thread finds it set and is ignored.
                        IsErrorHandled = true;
                        Log.Error($"ErrorOccured(code = {code}, message = {message}");
                        ErrorOccured?.Invoke(code, message, exception);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void HandleDisconnect(Messaging.MessagingDisconnectedEventArgs args)
        {
            if (IsErrorHandled == false)
            {
                lock (_lock)
                {
                    if (IsErrorHandled == false)
                    {
                        IsErrorHandled = true;
                        Log.Info("SlotDisconnected", args.Exception);
                        SlotDisconnected?.Invoke(args);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void HandleLogout()
        {
            _errorHandler.Handle(new ReportableError(102, "User Logout."));
        }

        /// <inheritdoc />
        public void HandleRetry()
        {
            _errorHandler.Handle(new ReportableError(197, "Game has not received response for too long."));
        }

        /// <inheritdoc />
        public void HandleResume()
        {
            _errorHandler.Handle(new ReportableError(198, "Connection Resumed."));
        }

        /// <inheritdoc />
        public event Action<int, string, Exception> ErrorOccured = (a, b, c) => { };

        /// <inheritdoc />
        public event Action<Messaging.MessagingDisconnectedEventArgs> SlotDisconnected = (a) => { };
    }
}
