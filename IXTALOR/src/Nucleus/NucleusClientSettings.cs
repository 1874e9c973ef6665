/*
 * Holds, as read-only fields, the options a NucleusClient is built with: transport and transfer
 * mode, compression, no-internet checks, delivery strategy, pause handling, heart-beat timing and
 * client identity. It also declares the states a client can be in. The constructor copies each
 * argument as given and puts defaults in place of three null references, so readers never see null
 * there.
 */
using IXTALOR.Dto;
using IXTALOR.Nucleus.Delivery;
using IXTALOR.Transports;

namespace IXTALOR.Nucleus {
    /// <summary>
    /// How a NucleusClient connects, confirms delivery, reconnects and watches heart-beats.
    /// </summary>
    public class NucleusClientSettings {
        public readonly TransportType PreferredTransportType;
        public readonly TransferMode PreferredTransferMode;
        public readonly CompressionSettings CompressionSettings;
        /// <summary>
        /// Readonly fixes only the array reference; anyone holding the array can still change its
        /// elements.
        /// </summary>
        public readonly int[] NoInternetCheckDelaysMs;
        public readonly bool ReconnectRetryOnlyWhenNoInternet;
        public readonly DeliveryStrategyType DeliveryStrategyType;
        public readonly bool TransparentPauseResumeHandling;
        public readonly int TransparentPauseResumeTimeout;
        public readonly int SendHeartbeatIntervalMs;
        public readonly int ReceiveHeartbeatIntervalMs;
        public readonly int HeartbeatCheckMs;
        public readonly float HeartbeatTolerance;
        public readonly int HeartbeatLossToleranceCount;
        public readonly ClientInfo ClientInfo;

        /// <summary>
        /// Only the three reference arguments are checked; zero or negative intervals, timeouts and
        /// counts are stored as they are.
        /// </summary>
        public NucleusClientSettings(
            TransportType preferredTransportType,
            TransferMode preferredTransferMode,
            CompressionSettings compressionSettings,
            int[] noInternetCheckDelaysMs,
            bool reconnectRetryOnlyWhenNoInternet,
            DeliveryStrategyType deliveryStrategyType,
            bool transparentPauseResumeHandling,
            int transparentPauseResumeTimeout,
            int sendHeartbeatIntervalMs,
            int receiveHeartbeatIntervalMs,
            int heartbeatCheckMs,
            float heartbeatTolerance,
            int heartbeatLossToleranceCount,
            ClientInfo clientInfo) {
            PreferredTransportType = preferredTransportType;
            PreferredTransferMode = preferredTransferMode;
            // A null argument becomes a CompressionSettings constructed with false.
            CompressionSettings = compressionSettings ?? new CompressionSettings(false);
            // A null argument becomes an empty array, so code walking the delays loops zero times
            // instead of failing.
            NoInternetCheckDelaysMs = noInternetCheckDelaysMs ?? new int[0];
            ReconnectRetryOnlyWhenNoInternet = reconnectRetryOnlyWhenNoInternet;
            DeliveryStrategyType = deliveryStrategyType;
            TransparentPauseResumeHandling = transparentPauseResumeHandling;
            TransparentPauseResumeTimeout = transparentPauseResumeTimeout;
            SendHeartbeatIntervalMs = sendHeartbeatIntervalMs;
            ReceiveHeartbeatIntervalMs = receiveHeartbeatIntervalMs;
            HeartbeatCheckMs = heartbeatCheckMs;
            HeartbeatTolerance = heartbeatTolerance;
            HeartbeatLossToleranceCount = heartbeatLossToleranceCount;
            // A null argument is replaced by whatever DefaultClientInfoFactory.Create returns.
            ClientInfo = clientInfo ?? DefaultClientInfoFactory.Create();
        }
    }

    public enum NucleusClientState {
        Initial,
        Connecting,
        Connected,
        Reconnecting,
        Paused,
        Disconnecting,
        Disconnected
    }
}
