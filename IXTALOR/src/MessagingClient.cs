/*
 * Connects to a messaging node in two phases. It first asks the matching API for an address,
 * destination and token, then hands an endpoint built from them to a NucleusClient, which owns the
 * live connection. Every NucleusClient event is re-raised unchanged through this class's own
 * events. The class also supplies the NucleusClient's reconnect policy, retrying failed reconnects
 * after a fixed delay unless the failure is a cancellation or an authorization error. Connect
 * works only while the NucleusClient is still in its Initial state, and Dispose cancels any
 * connect in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Authorization;
using IXTALOR.Log;
using IXTALOR.Matching;
using IXTALOR.Nucleus;
using IXTALOR.Nucleus.Endpoint;

namespace IXTALOR
{
    public class MessagingClient : IMessagingClient<string>
    {
        private const string AuthPath = "/auth";
        private static readonly Logger Log = LogManager.GetLogger(nameof(MessagingClient));
        private readonly IMessagingMatchingApi _matchingApi;
        private readonly MessagingClientSettings _settings;
        private readonly NucleusClient _client;

        //Every new connection routine constructs its own cancellation token.
        private CancellationTokenSource _connectionCts;

        /// <summary>
        /// Received has no no-op default, unlike the events below, which start with an empty
        /// handler so they can be invoked with no subscribers.
        /// </summary>
        public event Func<Message<string>, Task> Received;
        public event Action<string> Connected = _ => { };
        public event Action ConnectionInterrupted = () => { };
        public event Action Reconnecting = () => { };
        public event Action Reconnected = () => { };
        public event Action<Exception> ReconnectFailed = _ => { };
        public event Action<Exception> ErrorOccurred = _ => { };
        public event Action HeartbeatLost = () => { };
        public event Action HeartbeatRestored = () => { };
        public event Action Disconnected = () => { };
        public event Action<string> Delivered = _ => { };

        public bool IsConnected => _client.IsConnected;

        public string SessionId => _client.SessionId;

        public MessagingClient(
            IMessagingMatchingApi matchingApi,
            Func<IConnection<Message<string>>> connectionFactory,
            MessagingClientSettings settings,
            IAuthorizationService authorizationService,
            IConnectionObserver observer,
            IDeliveryObserver senderObserver)
        {
            _matchingApi = matchingApi;
            _settings = settings;
            _client = new NucleusClient(
                connectionFactory,
                settings,
                authorizationService,
                observer,
                senderObserver)
            {
                ReconnectStrategy = ReconnectStrategy
            };

            SubscribeToClientEvents();
        }

        public void Dispose()
        {
            // Handlers are removed first so events raised while the client shuts down are not
            // forwarded. Cancelling then stops a pending ConnectRoutine before the client is
            // disposed.
            UnsubscribeFromClientEvents();
            _connectionCts?.Cancel();
            _client.Dispose();
        }

        public Task Connect(Dictionary<string, string> parameters, CancellationToken cancellationToken) =>
            Task.Run(() => ConnectRoutine(parameters, cancellationToken));

        public Task Disconnect() => _client.Disconnect();

        public Task Pause() => _client.Pause();

        public Task Resume() => _client.Resume();

        public async void SetNetworkAvailable(bool isNetworkAvailable) =>
            await Task.Run(() => { _client.SetNetworkAvailable(isNetworkAvailable); }).ConfigureAwait(false);

        public void SetProxy(string host, int port) => _client.SetProxy(host, port);

        private async Task ConnectRoutine(Dictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            // A second Connect, or one made after the client has left Initial, fails here instead
            // of replacing the endpoint.
            if (_client.State != NucleusClientState.Initial)
            {
                throw new InvalidOperationException("Cannot start a connection that is not in the Initial state.");
            }

            // Stored in the field so Dispose can cancel a connect that is still matching or
            // connecting.
            _connectionCts = new CancellationTokenSource();
            // The linked token ends matching and connecting when either the caller's token or
            // Dispose cancels.
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_connectionCts.Token, cancellationToken))
            {
                var result = await MatchNode(parameters, MatchNodeStrategy, linkedCts.Token).ConfigureAwait(false);
                // The endpoint is built from the three matched values and AuthPath, with the
                // settings' ClientInfo attached.
                IConnectionEndpoint endpoint =
                    new DefaultConnectionEndpoint(result.address, result.token, null, result.destination, AuthPath)
                        .WithClientInfo(_settings.ClientInfo);

                await _client.Connect(endpoint, linkedCts.Token).ConfigureAwait(false);
            }
        }

        private Task<MessagingMatchResponse> MatchNode(
            Dictionary<string, string> parameters,
            Func<Func<CancellationToken, Task<MessagingMatchResponse>>, CancellationToken, Task<MessagingMatchResponse>> executionStrategy,
            CancellationToken cancellationToken)
        {
            // The strategy receives a routine that takes a token, so the strategy decides how the
            // match is run and with which token.
            return executionStrategy(token => _matchingApi.Match(parameters, token), cancellationToken);
        }

        private static Task<T> MatchNodeStrategy<T>(Func<CancellationToken, Task<T>> func, CancellationToken cancellationToken)
        {
            // Runs the match once with no retry, so any failure propagates out of Connect.
            return func(cancellationToken);
        }

        #region Events

        private void SubscribeToClientEvents()
        {
            _client.Connected += OnClientOnConnected;
            _client.ConnectionInterrupted += OnClientOnConnectionInterrupted;
            _client.Reconnecting += OnClientOnReconnecting;
            _client.Reconnected += OnClientOnReconnected;
            _client.ReconnectFailed += OnClientOnReconnectFailed;
            _client.ErrorOccurred += OnClientOnErrorOccurred;
            _client.HeartbeatLost += OnClientOnHeartbeatLost;
            _client.HeartbeatRestored += OnClientOnHeartbeatRestored;
            _client.Disconnected += OnClientOnDisconnected;
            _client.Delivered += OnClientOnDelivered;
            _client.Received += OnClientOnReceived;
        }

        private void UnsubscribeFromClientEvents()
        {
            _client.Connected -= OnClientOnConnected;
            _client.ConnectionInterrupted -= OnClientOnConnectionInterrupted;
            _client.Reconnecting -= OnClientOnReconnecting;
            _client.Reconnected -= OnClientOnReconnected;
            _client.ReconnectFailed -= OnClientOnReconnectFailed;
            _client.ErrorOccurred -= OnClientOnErrorOccurred;
            _client.HeartbeatLost -= OnClientOnHeartbeatLost;
            _client.HeartbeatRestored -= OnClientOnHeartbeatRestored;
            _client.Disconnected -= OnClientOnDisconnected;
            _client.Delivered -= OnClientOnDelivered;
            _client.Received -= OnClientOnReceived;
        }

        /// <summary>
        /// Unlike the other forwarders, this one is asynchronous and awaits the forwarded Received
        /// call.
        /// </summary>
        private async Task OnClientOnReceived(Message<string> message) => await Received.InvokeAsync(message).ConfigureAwait(false);

        private void OnClientOnDelivered(string messageId) => Delivered(messageId);

        private void OnClientOnDisconnected() => Disconnected();

        private void OnClientOnHeartbeatRestored() => HeartbeatRestored();

        private void OnClientOnHeartbeatLost() => HeartbeatLost();

        private void OnClientOnErrorOccurred(Exception ex) => ErrorOccurred(ex);

        private void OnClientOnReconnectFailed(Exception ex) => ReconnectFailed(ex);

        private void OnClientOnReconnected() => Reconnected();

        private void OnClientOnReconnecting() => Reconnecting();

        private void OnClientOnConnectionInterrupted() => ConnectionInterrupted();

        private void OnClientOnConnected(string gameId) => Connected(gameId);

        #endregion

        /// <summary>
        /// Retries reconnectRoutine until it succeeds. Cancellation, UnauthorizedAccessException
        /// and the two authorization exceptions end the loop at once. Any other failure is logged,
        /// then retried after ReconnectRetryDelay if the network is reported unavailable or
        /// ReconnectRetryOnlyWhenNoInternet is false. With that flag true and the network up, the
        /// failure is rethrown. With the defaults (500 ms, flag false), a reconnect is retried
        /// every 500 ms indefinitely.
        /// </summary>
        private async Task<T> ReconnectStrategy<T>(Func<CancellationToken, Task<T>> reconnectRoutine, CancellationToken cancellationToken)
        {
            while (true)
            {
                try
                {
                    return await reconnectRoutine(cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (UnauthorizedAccessException)
                {
                    // Unauthorized. Stop!
                    throw;
                }
                catch (AuthorizationRetriesFailedException)
                {
                    // Stop all
                    throw;
                }
                catch (AuthorizationUnsuccessStatusCodeException)
                {
                    // Stop all
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error("Reconnect failed", ex);
                    // With the flag true and the network available, this evaluates false || false,
                    // so the else branch rethrows. With the flag true and the network down, it
                    // retries.
                    if (!_client.IsNetworkAvailable || _settings.ReconnectRetryOnlyWhenNoInternet == false)
                    {
                        Log.Info($"Retrying reconnect after {_settings.ReconnectRetryDelay.TotalMilliseconds}ms.");
                        // Cancelling during the wait throws from Task.Delay and ends the loop
                        // instead of retrying.
                        await Task.Delay(_settings.ReconnectRetryDelay, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        Log.Info("No retry reconnect condition met.");
                        throw;
                    }
                }
            }
        }
    }
}
