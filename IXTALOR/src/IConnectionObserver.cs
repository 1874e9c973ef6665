/*
 * Callbacks for reconnect attempts, reconnect failures and connection errors, each with a reason
 * plus optional message and exception.
 */
using System;

namespace IXTALOR {
    public interface IConnectionObserver {
        void Reconnect(ReconnectReason reason, string message = null, Exception e = null);
        void ReconnectFailed(ReconnectReason reason, ReconnectErrorReason errorReason, string message = null, Exception e = null);
        void ErrorOccurred(ErrorReason reason, string message = null, Exception e = null);
    }
}
