/*
 * Reasons a reconnect attempt failed, passed to IConnectionObserver.ReconnectFailed.
 */
namespace IXTALOR {
    public enum ReconnectErrorReason {
        Unknown,
        SessionError,
        NoNetworkConnection,
        NotResumed,
        Canceled,
        Disposed,
        MaxReconnectsReached
    }
}
