/*
 * Connects to a game by first asking the matching API for a server address, access token and game
 * id, then connecting the wrapped NucleusClient to an endpoint built from them. Every event of the
 * inner client is raised again on this wrapper. Reconnects and network-switch migrations go
 * through the same ReconnectStrategy loop, with the reconnect delays and the switch delays
 * respectively. Dispose cancels one shared token, which ends a pending Connect or switch delay,
 * and then disposes the inner client.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Authorization;
using IXTALOR.Dto;
using IXTALOR.Log;
using IXTALOR.Matching;
using IXTALOR.Migration;
using IXTALOR.Nucleus;
using IXTALOR.Nucleus.Delivery;
using IXTALOR.Nucleus.Endpoint;
using IXTALOR.Transports;

namespace IXTALOR
{
    /// <summary>
    /// The caller's view of a game connection: matched by game type, with sending.
    /// </summary>
    public interface IIxtalorClient<TPayload> : IDisposable
    {
        event Action<string> Connected;
        event Action ConnectionInterrupted;
        event Action Reconnecting;
        event Action Reconnected;
        event Action<Exception> ReconnectFailed;
        event Action<Exception> ErrorOccurred;
        event Action HeartbeatLost;
        event Action HeartbeatRestored;
        event Action Disconnected;
        /// <summary>
        /// Handlers return a Task so that receiving can be awaited through InvokeAsync.
        /// </summary>
        event Func<Message<TPayload>, Task> Received;

        bool IsConnected { get; }

        /// <summary>
        /// Returns the id of the game connected to. With preserveSyncContext the call resumes on
        /// the caller's synchronization context.
        /// </summary>
        Task<string> Connect(string gameType, Dictionary<string, object> parameters, CancellationToken cancellationToken,
            bool preserveSyncContext);
        Task Send(Message<TPayload> message, CancellationToken cancellationToken);
        Task Disconnect();
        Task Pause();
        Task Resume();
        void SetNetworkAvailable(bool isNetworkAvailable);
        void SetProxy(string host, int port);
    }

    /// <summary>
    /// Adds the reconnect retry delays and the network switch settings to the inner client's.
    /// </summary>
    public class IxtalorClientSettings : NucleusClientSettings
    {
        /// <summary>
        /// Each entry is one retry after that many milliseconds. An empty array means a failed
        /// reconnect is thrown as it is, without retries.
        /// </summary>
        public readonly int[] ReconnectRetryDelaysMs;
        /// <summary>
        /// This is the wait between a network change and the start of the migration.
        /// </summary>
        public readonly int SwitchDelayMs;
        public readonly int[] SwitchRetryDelaysMs;
        /// <summary>
        /// Only Primary makes SetNetworkAvailable start a switch.
        /// </summary>
        public readonly MigrationMode MigrationMode;

        public IxtalorClientSettings(
            TransportType preferredTransportType,
            TransferMode preferredTransferMode,
            CompressionSettings compressionSettings,
            int[] noInternetCheckDelaysMs,
            int[] reconnectRetryDelaysMs,
            bool reconnectRetryOnlyWhenNoInternet,
            int switchDelayMs,
            int[] switchRetryDelaysMs,
            MigrationMode migrationMode,
            DeliveryStrategyType deliveryStrategyType,
            bool transparentPauseResumeHandling,
            int transparentPauseResumeTimeout,
            int sendHeartbeatIntervalMs,
            int receiveHeartbeatIntervalMs,
            int heartbeatCheckMs,
            float heartbeatTolerance,
            int heartbeatLossToleranceCount,
            ClientInfo clientInfo)
            : base(preferredTransportType, preferredTransferMode, compressionSettings, noInternetCheckDelaysMs,
                reconnectRetryOnlyWhenNoInternet, deliveryStrategyType, transparentPauseResumeHandling,
                transparentPauseResumeTimeout, sendHeartbeatIntervalMs, receiveHeartbeatIntervalMs, heartbeatCheckMs,
                heartbeatTolerance, heartbeatLossToleranceCount, clientInfo)
        {
            // Null becomes an empty array, so ReconnectStrategy can read Length and index the
            // array without a null check.
            ReconnectRetryDelaysMs = reconnectRetryDelaysMs ?? new int[0];
            SwitchDelayMs = switchDelayMs;
            SwitchRetryDelaysMs = switchRetryDelaysMs ?? new int[0];
            MigrationMode = migrationMode;
        }
    }

    /// <summary>
    /// Wraps a NucleusClient: asks the matching API for the game's node and token, connects to it
    /// with the game id as destination, and retries a failed reconnect once per configured delay.
    /// </summary>
    public class IxtalorClient : IIxtalorClient<string>
    {
        /// <summary>
        /// Passed as the endpoint's auth path on every Connect.
        /// </summary>
        private const string AuthPath = "/auth";
        private static readonly Logger Log = LogManager.GetLogger(nameof(IxtalorClient));

        private readonly IMatchingApi _matchingApi;
        private readonly IxtalorClientSettings _settings;
        private readonly NucleusClient _client;
        /// <summary>
        /// Cancelled only by Dispose. It is linked into Connect and used for the switch delay.
        /// </summary>
        private readonly CancellationTokenSource _disposeCts = new CancellationTokenSource();

        public event Action<string> Connected = _ => { };
        public event Action ConnectionInterrupted = () => { };
        public event Action Reconnecting = () => { };
        public event Action Reconnected = () => { };
        public event Action<Exception> ReconnectFailed = _ => { };
        public event Action<Exception> ErrorOccurred = _ => { };
        public event Action HeartbeatLost = () => { };
        public event Action HeartbeatRestored = () => { };
        public event Action Disconnected = () => { };
        public event Func<Message<string>, Task> Received;

        public IxtalorClient(
            IMatchingApi matchingApi,
            Func<IConnection<Message<string>>> connectionFactory,
            IxtalorClientSettings settings,
            IAuthorizationService authorizationService,
            IConnectionObserver observer,
            IDeliveryObserver deliveryObserver)
        {
            _matchingApi = matchingApi;
            _settings = settings;
            // The inner client's reconnects go through the local retry loop with the reconnect
            // delays.
            _client = new NucleusClient(connectionFactory, settings, authorizationService, observer, deliveryObserver)
            {
                ReconnectStrategy = (routine, token) => ReconnectStrategy(routine, settings.ReconnectRetryDelaysMs, token)
            };

            // Each inner event is forwarded by a handler at the end of the class to the matching
            // event of this wrapper.
            _client.Connected += OnConnected;
            _client.ConnectionInterrupted += OnConnectionInterrupted;
            _client.Reconnecting += OnReconnecting;
            _client.Reconnected += OnReconnected;
            _client.ReconnectFailed += OnReconnectFailed;
            _client.ErrorOccurred += OnErrorOccurred;
            _client.HeartbeatLost += OnHeartbeatLost;
            _client.HeartbeatRestored += OnHeartbeatRestored;
            _client.Disconnected += OnDisconnected;
            _client.Received += OnReceived;
        }

        public bool IsConnected => _client.IsConnected;

        public async Task<string> Connect(string gameType, Dictionary<string, object> parameters,
            CancellationToken cancellationToken, bool preserveSyncContext)
        {
            // The linked token ends matching and connecting when either the caller cancels or the
            // client is disposed.
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_disposeCts.Token, cancellationToken))
            {
                // With preserveSyncContext false, the continuations do not return to the caller's
                // synchronization context.
                var match = await _matchingApi.MatchGame(gameType, parameters, linkedCts.Token)
                    .ConfigureAwait(preserveSyncContext);
                IConnectionEndpoint endpoint =
                    new DefaultConnectionEndpoint(match.gameServerAddress, match.gameAccessToken, null, match.gameId, AuthPath)
                        .WithClientInfo(_settings.ClientInfo);

                await _client.Connect(endpoint, linkedCts.Token).ConfigureAwait(preserveSyncContext);
                // The id comes from the matching result, not from the connection.
                return match.gameId;
            }
        }

        public Task Send(Message<string> message, CancellationToken cancellationToken) => _client.Send(message, cancellationToken);

        public Task Disconnect() => _client.Disconnect();

        public Task Pause() => _client.Pause();

        public Task Resume() => _client.Resume();

        /// <summary>
        /// A network reported while one is there is a new one (the status changed) under the
        /// connection: in Primary migration mode the client moves its connection onto it after the
        /// switch delay, retried once per switch retry delay.
        /// </summary>
        public void SetNetworkAvailable(bool isNetworkAvailable)
        {
            // This is computed before the inner client learns the new state, because afterwards
            // IsNetworkAvailable already holds the new value. For example, available, then true,
            // while connected in Primary starts a switch. Unavailable, then true, does not start
            // one.
            var switched = isNetworkAvailable && _client.IsNetworkAvailable && _client.IsConnected &&
                           _settings.MigrationMode == MigrationMode.Primary;
            _client.SetNetworkAvailable(isNetworkAvailable);
            if (switched)
            {
                // Switch runs without being awaited. AvoidUnobserved logs it only if it faults, so
                // a delay cancelled by Dispose ends without a log.
                Switch().AvoidUnobserved();
            }
        }

        public void SetProxy(string host, int port) => _client.SetProxy(host, port);

        public void Dispose()
        {
            // Cancelling first ends a pending Connect or switch delay before the inner client is
            // disposed.
            _disposeCts.Cancel();
            _client.Dispose();
        }

        private async Task Switch()
        {
            await Task.Delay(_settings.SwitchDelayMs, _disposeCts.Token).ConfigureAwait(false);
            // The migration retries with the switch delays instead of the reconnect delays.
            await _client.Migrate((routine, token) => ReconnectStrategy(routine, _settings.SwitchRetryDelaysMs, token))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Tries once, then once more after each given delay; a refused session is not retried,
        /// and with ReconnectRetryOnlyWhenNoInternet only failures while offline are. A failure that
        /// would be retried but for the delays used up is MaxReconnectsReachedException; with no
        /// delays a failure is the attempt's own.
        /// </summary>
        private async Task<T> ReconnectStrategy<T>(Func<CancellationToken, Task<T>> reconnectRoutine, int[] retryDelaysMs,
            CancellationToken cancellationToken)
        {
            // attempt counts the failures so far. With delays [1000, 2000]: the first failure
            // waits 1000 ms, the second waits 2000 ms, and the third has attempt 2 equal to
            // Length, so it throws MaxReconnectsReachedException after three tries in all.
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return await reconnectRoutine(cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (!(ex is OperationCanceledException) && !(ex is UnauthorizedAccessException) &&
                                           !(ex is AuthorizationRetriesFailedException) &&
                                           !(ex is AuthorizationUnsuccessStatusCodeException) && retryDelaysMs.Length > 0 &&
                                           (!_client.IsNetworkAvailable || !_settings.ReconnectRetryOnlyWhenNoInternet))
                {
                    // The filter rethrows cancellation and authorization failures unchanged. It
                    // also does so with no delays, and with ReconnectRetryOnlyWhenNoInternet while
                    // the network is reported available; that state is read anew at each failure.
                    Log.Error("Reconnect failed", ex);
                    if (attempt == retryDelaysMs.Length)
                    {
                        throw new MaxReconnectsReachedException(ex);
                    }

                    // A cancelled token throws out of this delay and ends the loop, because the
                    // catch block does not guard it.
                    await Task.Delay(retryDelaysMs[attempt], cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Received has no default handler, so it is raised through InvokeAsync.
        /// </summary>
        private Task OnReceived(Message<string> message) => Received.InvokeAsync(message);
        private void OnConnected(string gameId) => Connected(gameId);
        private void OnConnectionInterrupted() => ConnectionInterrupted();
        private void OnReconnecting() => Reconnecting();
        private void OnReconnected() => Reconnected();
        private void OnReconnectFailed(Exception ex) => ReconnectFailed(ex);
        private void OnErrorOccurred(Exception ex) => ErrorOccurred(ex);
        private void OnHeartbeatLost() => HeartbeatLost();
        private void OnHeartbeatRestored() => HeartbeatRestored();
        private void OnDisconnected() => Disconnected();
    }
}
