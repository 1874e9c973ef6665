/*
 * Client settings that add a reconnect retry delay to NucleusClientSettings. Every other argument,
 * including reconnectRetryOnlyWhenNoInternet, is passed to the base constructor unchanged.
 */
using System;
using IXTALOR.Dto;
using IXTALOR.Nucleus;
using IXTALOR.Nucleus.Delivery;
using IXTALOR.Transports;

namespace IXTALOR
{
    public class MessagingClientSettings : NucleusClientSettings
    {
        /// <summary>
        /// The wait between failed reconnect attempts in MessagingClient.ReconnectStrategy. The
        /// default of 500 ms gives 500 ms between tries.
        /// </summary>
        public readonly TimeSpan ReconnectRetryDelay;

        public MessagingClientSettings(
            TransportType preferredTransportType = TransportType.WebSocket,
            TransferMode preferredTransferMode = TransferMode.Udp,
            CompressionSettings compressionSettings = null,
            int[] noInternetCheckDelaysMs = null,
            int reconnectRetryDelayMs = 500,
            bool reconnectRetryOnlyWhenNoInternet = false,
            DeliveryStrategyType deliveryStrategyType = DeliveryStrategyType.FireAndForgetWithoutConfirmation,
            bool transparentPauseResumeHandling = false,
            int transparentPauseResumeTimeout = 30000,
            int sendHeartbeatIntervalMs = 0,
            int receiveHeartbeatIntervalMs = 0,
            int heartbeatCheckMs = 100,
            float heartbeatTolerance = 0.75f,
            int heartbeatLossToleranceCount = 0,
            ClientInfo clientInfo = null)
            : base(preferredTransportType, preferredTransferMode, compressionSettings, noInternetCheckDelaysMs, reconnectRetryOnlyWhenNoInternet, deliveryStrategyType, transparentPauseResumeHandling, transparentPauseResumeTimeout, sendHeartbeatIntervalMs, receiveHeartbeatIntervalMs, heartbeatCheckMs, heartbeatTolerance, heartbeatLossToleranceCount, clientInfo)
        {
            // Milliseconds are converted once here, so a reconnectRetryDelayMs of 1500 becomes a
            // 1.5 second TimeSpan, which is later passed to Task.Delay.
            ReconnectRetryDelay = TimeSpan.FromMilliseconds(reconnectRetryDelayMs);
        }
    }
}
