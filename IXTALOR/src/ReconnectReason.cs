/*
 * Reasons a reconnect starts, passed to IConnectionObserver.Reconnect and ReconnectFailed.
 */
namespace IXTALOR {
    public enum ReconnectReason {
        HeartbeatLost,
        TransportStopped,
        NetworkLost,
        PauseResume,
        Migration
    }
}
