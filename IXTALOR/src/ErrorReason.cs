/*
 * Reasons passed to IConnectionObserver.ErrorOccurred for connection errors.
 */
namespace IXTALOR {
    public enum ErrorReason {
        SenderTerminated,
        ProtocolErrorOccurred,
        PingTimeout,
        Unknown
    }
}
