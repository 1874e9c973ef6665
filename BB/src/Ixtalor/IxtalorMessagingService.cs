/*
 * Adapts an IXTALOR client to the game's messaging interfaces. ConnectAsync attaches to the
 * client's events and connects; the client's lifecycle callbacks then update the MessagingState
 * field and raise the matching service events, and client errors or a failed reconnect lead into
 * DisconnectAsync. Outgoing requests are encoded and tagged with a Message-Entity-Type header.
 * Incoming messages are looked up by that header in a per-type subscription table, decoded once
 * per payload type and delivered to handlers through the thread environment. Network, proxy and
 * app pause state are pushed to the client from construction until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.App;
using Core.Utils;
using IXTALOR;
using Monosyne.Threading;
using Monosyne.Utils;
using BB.MonosyneExt;
using DynamicConfig;
using XLog;
using Core.Network;
using Monosyne;
using BB.Logging;
using BB.Messaging;
using BB.Utils;

namespace BB.Ixtalor
{
    /// <summary>
    /// Wraps an IXTALOR client as the messaging service: tracks state across connect, drops and
    /// reconnects, and hands decoded messages to subscribers on the game thread.
    /// </summary>
    public class IxtalorMessagingService : IMessagingService, IMessenger, IMessageServiceLifecycle
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("IxtalorMessagingService");
        
        /// <summary>
        /// Key under which the access token is added to the connection parameters passed to the
        /// client.
        /// </summary>
        private const string AccessTokenKey = "accessToken";
        /// <summary>
        /// Header read by TryParseTimestamp; its value must parse as a long.
        /// </summary>
        private const string TimestampHeaderKey = "timestamp"; 
        
        private readonly IIxtalorClient<string> _ixtalorClient;
        private readonly IMessageCoder<string> _messageCoder;
        private readonly INetworkStatusMonitor _networkStatusMonitor;
        private readonly IProxyStatusMonitor _proxyStatusMonitor;
        /// <summary>
        /// Read from dynamic config in the constructor and passed to every client Connect call.
        /// </summary>
        private readonly bool _preserveSyncContext;
        private readonly IApp _app;

        /// <summary>
        /// Maps a message type (the Message-Entity-Type header value) to its handlers; it is read
        /// and written only while holding _subscriptionsLock.
        /// </summary>
        private readonly Dictionary<string, HashSet<Subscription>> _subscriptionSets 
            = new Dictionary<string, HashSet<Subscription>>();

        /// <summary>
        /// Changed by ConnectAsync, DisconnectAsync and the client callbacks; DisconnectAsync and
        /// Dispose read it to decide whether the client still needs a Disconnect call.
        /// </summary>
        private MessagingState _state;
        private readonly object _subscriptionsLock = new object();
        private readonly IThreadEnvironment _threadEnvironment;

        /// <summary>
        /// Set once in Dispose; after that VerifyDispose throws and DisconnectAsync returns without
        /// touching the client.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Every event starts with an empty handler, so raising one needs no null check even when
        /// nothing has subscribed.
        /// </summary>
        public event Action Connection = () => { };
        public event Action ConnectionLost = () => { };
        public event Action ConnectionResume = () => { };
        public event Action ConnectionRetry = () => { };
        public event Action HeartbeatLost = () => { };
        public event Action HeartbeatRestored = () => { };
        public event Action Login = () => { };
        public event Action LoginError = () => { };
        public event Action RoomJoin = () => { };
        public event Action RoomJoinError = () => { };
        public event Action RoomRemove = () => { };
        public event Action Logout = () => { };
        public event Action<string> Message = a => { };
        public event Action<long, string> TimestampReceived = (a, b) => { };
        public event Action Disposing = () => { };
        public event Action<string, Exception> ProcessMessageError = (a, b) => { };
        public event Action<MessagingDisconnectedEventArgs> Disconnected = (a) => { };
        
        public IxtalorMessagingService(
            IIxtalorClient<string> ixtalorClient,
            IMessageCoder<string> messageCoder,
            IThreadEnvironment threadEnvironment,
            INetworkStatusMonitor networkStatusMonitor,
            IProxyStatusMonitor proxyStatusMonitor,
            IApp app,
            IDynamicConfig dynamicConfig)
        {
            _ixtalorClient = ixtalorClient;
            _messageCoder = messageCoder;
            _networkStatusMonitor = networkStatusMonitor;
            _proxyStatusMonitor = proxyStatusMonitor;
            _app = app;
            _threadEnvironment = threadEnvironment;
            
            _state = MessagingState.Disconnected;
            
            var networkStatus = _networkStatusMonitor.Status;
            // Pushes the current network and proxy status to the client before subscribing to
            // changes, so it starts with the right values instead of waiting for the first change;
            // the same status is passed as both previous and current.
            OnNetworkStatusChanged(networkStatus, networkStatus);
            OnProxyStatusChanged(_proxyStatusMonitor.Status);

            _networkStatusMonitor.Changed += OnNetworkStatusChanged;
            _proxyStatusMonitor.Changed += OnProxyStatusChanged;

            _app.Paused += OnGamePaused;
            _app.Resumed += OnGameResumed;

            dynamicConfig.TryGet("ixtalor:preserve_sync_context", out _preserveSyncContext);
        }
        
        /// <summary>
        /// Raises Disposing while _disposed is still false, so handlers may still call guarded
        /// members. It then detaches from the monitors, the app and the client events, and
        /// disconnects the client only if a connection may be open. A second call returns at once.
        /// </summary>
        public async void Dispose()
        {
            if (_disposed)
            {
                return;
            }
 
            Disposing();
            
            _disposed = true;

            _networkStatusMonitor.Changed -= OnNetworkStatusChanged;
            _proxyStatusMonitor.Changed -= OnProxyStatusChanged;

            _app.Paused -= OnGamePaused;
            _app.Resumed -= OnGameResumed;

            UnsubscribeFromEvents();
            CheckUnsubscribed();
            
            // Disconnected and ConnectAttemptFailed mean no live connection, so Disconnect is
            // skipped there; the client is disposed in every case.
            if (!_state.In(MessagingState.Disconnected, MessagingState.ConnectAttemptFailed))
            {
                await _ixtalorClient.Disconnect();   
            }
            
            _ixtalorClient.Dispose();
        }

        public bool IsConnected => _ixtalorClient.IsConnected;
        public IMessenger Messenger => this;
        public IMessageServiceLifecycle ServiceLifecycle => this;

        public MessagingState State => _state;

        /// <summary>
        /// Overload without extra parameters; GetConnectionParameters then builds a dictionary that
        /// holds only the access token.
        /// </summary>
        public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default(CancellationToken)) 
            => ConnectAsync(gameType, accessToken, null, cancellationToken);

        /// <summary>
        /// Returns Successful with the room id and game id, Canceled when the caller's token was
        /// cancelled, or Failed wrapping a ConnectionInitFailed MessagingException. Connection
        /// errors are returned, not thrown; only VerifyDispose throws.
        /// </summary>
        public async Task<MessagingConnectResult> ConnectAsync(
            string gameType,
            string accessToken,
            Dictionary<string, object> parameters,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            VerifyDispose();
            
            // From here the state ends as Connected, ConnectAttemptFailed, or Disconnected on
            // cancel.
            _state = MessagingState.Connecting;
            Log.Info(LogCategory.Ixtalor, $"Connect. State - {_state}");

            var roomId = 0;
            string gameId = null;
            bool cancelled = false;
            
            try
            {
                // Client events are attached before Connect so callbacks raised during the connect
                // are handled; each failure path below detaches them again.
                SubscribeToEvents();
                gameId = await _ixtalorClient.Connect(gameType, GetConnectionParameters(accessToken, parameters), cancellationToken, _preserveSyncContext);
                // The room id is the number in the last five characters of the game id. For
                // "game12345" it is 12345. If those characters are not a number, or the id is
                // shorter than five characters, it stays 0.
                if (gameId.Length >= 5)
                {
                    int.TryParse(gameId.Substring(gameId.Length - 5), out roomId);
                }
            }
            catch(OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // This counts as a cancel only when the caller's own token was cancelled. An
                // OperationCanceledException with the token untouched falls to the next catch and
                // is reported as a failure.
                cancelled = true;
            }
            catch (Exception e)
            {
                _state = MessagingState.ConnectAttemptFailed;
                var error = $"Connection failed. State - {_state}";
                Log.Error(LogCategory.Ixtalor, error, e);
                
                // Detaches the client events attached at the start, since the connect did not
                // succeed.
                UnsubscribeFromEvents();

                return MessagingConnectResult.Failed(new MessagingException(
                    MessagingServiceErrorType.ConnectionInitFailed,
                    $"{error}; Network Status: {_networkStatusMonitor.Status}",
                    e));
            }
            
            if (cancelled)
            {
                _state = MessagingState.Disconnected;
                Log.Info(LogCategory.Ixtalor, $"Connection cancelled. State - {_state}");
                
                UnsubscribeFromEvents();

                await DisconnectAsync();
                
                return MessagingConnectResult.Canceled();
            }
            
            _state = MessagingState.Connected;
            Log.Info(LogCategory.Ixtalor, $"Connect. State - {_state}");

            return MessagingConnectResult.Successful(roomId, gameId);
        }

        /// <summary>
        /// Graceful disconnect: the args carry no exception, so the result is Successful.
        /// </summary>
        public Task<MessagingDisconnectResult> DisconnectAsync()
            => DisconnectAsync(new MessagingDisconnectedEventArgs(this));

        /// <summary>
        /// Returns Successful without side effects when the state is Disconnected, Disconnecting or
        /// ConnectAttemptFailed, and after Dispose. Otherwise it sets Disconnecting before
        /// awaiting, so an overlapping call (for example from an error event) returns early. It
        /// then detaches client events so teardown callbacks don't re-enter, disconnects, raises
        /// Disconnected, and returns Failed when the args carry an exception.
        /// </summary>
        public async Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args)
        {
            if (_state.In(MessagingState.Disconnected, MessagingState.Disconnecting, MessagingState.ConnectAttemptFailed))
            {
                return MessagingDisconnectResult.Successful();
            }

            if (_disposed)
            {
                Log.Info(LogCategory.Ixtalor, $"Disconnect skipped. State - {_state}. Reason: {args}");

                return MessagingDisconnectResult.Successful();
            }
            
            _state = MessagingState.Disconnecting;
            Log.Info(LogCategory.Ixtalor, $"Disconnect. State - {_state}. Reason: {args}");
            
            UnsubscribeFromEvents();
            
            await _ixtalorClient.Disconnect();
            
            _state = MessagingState.Disconnected;
            Log.Info(LogCategory.Ixtalor, $"Disconnect. State - {_state}. Reason: {args}");

            Disconnected(args);
            
            if (args.Graceful)
            {
                CheckUnsubscribed();
            }

            // A connection-lost teardown still completes, but the result reports the
            // lost-connection exception as Failed.
            if (args.Exception != null)
            {
                return MessagingDisconnectResult.Failed(args.Exception);
            }
            
            return MessagingDisconnectResult.Successful();
        }

        /// <summary>
        /// Handlers are keyed by message type. The set compares the handler together with
        /// Message&lt;TPayload&gt; and TPayload, so subscribing the same handler twice with the
        /// same type and payload stores one entry, and either token removes it.
        /// </summary>
        public SubscriptionToken<TPayload> Subscribe<TPayload>(Action<BB.Messaging.Message<TPayload>> asyncHandler, string messageType)
        {
            VerifyDispose();

            lock (_subscriptionsLock)
            {
                var subscriptionSet = EnsureHasSubscriptionSetForType(messageType);
                // The runtime types are kept so OnReceivedAsync can decode by TPayload and build a
                // Message<TPayload> by reflection.
                subscriptionSet.Add(new Subscription(
                    asyncHandler, 
                    typeof(BB.Messaging.Message<TPayload>),
                    typeof(TPayload)));
            }
            
            return new SubscriptionToken<TPayload>(this, asyncHandler);
        }

        /// <summary>
        /// Not guarded by VerifyDispose, so tokens can still be disposed after the service. It
        /// removes the matching entries from one type set and then stops, so a handler subscribed
        /// under several message types needs one call per type.
        /// </summary>
        public void Unsubscribe<TPayload>(Action<BB.Messaging.Message<TPayload>> asyncHandler)
        {
            Delegate removeWhat = asyncHandler;
            lock (_subscriptionsLock)
            {
                foreach (var kvp in _subscriptionSets)
                {
                    var subscriptionSet = kvp.Value;
                    // Matches on the delegate alone, ignoring payload types; delegate equality
                    // compares method and target, not instance identity.
                    if (subscriptionSet.RemoveWhere(subscription => subscription.Delegate == removeWhat) > 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the encoded request with a Message-Entity-Type header holding the command, the
        /// same header OnReceivedAsync dispatches on. A cancelled send is logged and swallowed;
        /// other exceptions reach the caller.
        /// </summary>
        public async Task SendAsync(string command, MessagingServiceRequest request)
        {
            VerifyDispose();

            Log.Info(LogCategory.Ixtalor, $"Send: {command}. State - {_state}");
            
            var headers = new Dictionary<string, string>
            {
                { "Message-Entity-Type", command }
            };
            
            var message = new IXTALOR.Message<string>(_messageCoder.Encode(request), headers);

            try
            {
                await _ixtalorClient.Send(message, CancellationToken.None);
            }
            catch (OperationCanceledException)
            {
                Log.Info(LogCategory.Ixtalor, "Sending message " + command + " canceled");
            }
        }
        
        /// <summary>
        /// Fire-and-forget form of SendAsync; the caller gets no task to await.
        /// </summary>
        public async void Send(string command, MessagingServiceRequest request) => await SendAsync(command, request);

        /// <summary>
        /// With null parameters this builds a new dictionary holding only the token. Otherwise it
        /// adds the token to the caller's dictionary and returns that dictionary, so the caller's
        /// dictionary is changed. Add throws ArgumentException if the key is already present, and
        /// ConnectAsync reports that as a failed connect.
        /// </summary>
        private static Dictionary<string,object> GetConnectionParameters(string accessToken, Dictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                return new Dictionary<string,object>
                {
                    { AccessTokenKey, accessToken }
                };
            }
            
            parameters.Add(AccessTokenKey, accessToken);
            return parameters;
        }
        
        /// <summary>
        /// Attached in ConnectAsync and detached by UnsubscribeFromEvents. Removing a handler that
        /// is not attached has no effect, so UnsubscribeFromEvents can be called repeatedly.
        /// </summary>
        private void SubscribeToEvents()
        {
            _ixtalorClient.HeartbeatLost += OnHeartbeatLost;
            _ixtalorClient.HeartbeatRestored += OnHeartbeatRestored;
            _ixtalorClient.Connected += OnConnected;
            _ixtalorClient.ConnectionInterrupted += OnConnectionInterrupted;
            _ixtalorClient.Reconnecting += OnReconnecting;
            _ixtalorClient.Reconnected += OnReconnected;
            _ixtalorClient.ReconnectFailed += OnReconnectFailed;
            _ixtalorClient.ErrorOccurred += OnErrorOccurred;
            _ixtalorClient.Disconnected += OnDisconnected;
            _ixtalorClient.Received += OnReceivedAsync;
        }

        private void UnsubscribeFromEvents()
        {
            _ixtalorClient.HeartbeatLost -= OnHeartbeatLost;
            _ixtalorClient.HeartbeatRestored -= OnHeartbeatRestored;
            _ixtalorClient.Connected -= OnConnected;
            _ixtalorClient.ConnectionInterrupted -= OnConnectionInterrupted;
            _ixtalorClient.Reconnecting -= OnReconnecting;
            _ixtalorClient.Reconnected -= OnReconnected;
            _ixtalorClient.ReconnectFailed -= OnReconnectFailed;
            _ixtalorClient.ErrorOccurred -= OnErrorOccurred;
            _ixtalorClient.Disconnected -= OnDisconnected;
            _ixtalorClient.Received -= OnReceivedAsync;
        }
        
        /// <summary>
        /// Raises Connection without changing the state; ConnectAsync sets Connected itself once
        /// Connect returns.
        /// </summary>
        private void OnConnected(string gameId)
        {
            Connection();
            Log.Info(LogCategory.Ixtalor, $"Connected to game {gameId}. State - {_state}");
        }
        
        /// <summary>
        /// A dropped link sets ConnectionInterrupted and raises ConnectionRetry; OnReconnecting and
        /// OnReconnected move the state further, and the second raises ConnectionResume.
        /// </summary>
        private void OnConnectionInterrupted()
        {
            _state = MessagingState.ConnectionInterrupted;
            Log.Info(LogCategory.Ixtalor, $"Connection interrupted. State - {_state}");

            ConnectionRetry();
        }

        private void OnReconnecting()
        {
            _state = MessagingState.Reconnecting;
            Log.Info(LogCategory.Ixtalor, $"Reconnecting to game. State - {_state}");
        }
        
        private void OnReconnected()
        {
            _state = MessagingState.Reconnected;
            Log.Info(LogCategory.Ixtalor, $"Reconnected to game. State - {_state}");

            ConnectionResume();
        }

        private void OnHeartbeatLost()
        {
            Log.Info(LogCategory.Ixtalor, $"HeartbeatLost. State - {_state}.");

            HeartbeatLost();
        }

        private void OnHeartbeatRestored()
        {
            Log.Info(LogCategory.Ixtalor, $"HeartbeatRestored. State - {_state}.");

            HeartbeatRestored();
        }
        
        /// <summary>
        /// A failed reconnect and a client error both raise ConnectionLost, then tear the
        /// connection down through HandleConnectionLostAsync as a non-graceful disconnect.
        /// </summary>
        private async void OnReconnectFailed(Exception exception)
        {
            Log.Info(LogCategory.Ixtalor, $"Reconnect failed. State - {_state}");

            ConnectionLost();
            
            await HandleConnectionLostAsync(exception, "OnReconnectFailed");
        }

        private async void OnErrorOccurred(Exception exception)
        {
            Log.Info(LogCategory.Ixtalor, $"Connection error occured. State - {_state}");
            
            ConnectionLost();
            
            await HandleConnectionLostAsync(exception, "OnErrorOccurred");
        }

        /// <summary>
        /// Wraps the client exception in a ConnectionLost MessagingException that names the event,
        /// e.g. "Socket error, event: OnErrorOccurred;". DisconnectAsync then sees a non-graceful
        /// disconnect and returns Failed. The logged reason is null when the exception is null.
        /// </summary>
        private Task HandleConnectionLostAsync(Exception exception, string eventName)
        {
            var reason = exception?.Message;
            
            Log.Error(LogCategory.Ixtalor, $"Connection lost. State - {_state}. Reason: `{reason}`", exception);

            var disconnectedEventArgs = new MessagingDisconnectedEventArgs(
                this, new MessagingException(MessagingServiceErrorType.ConnectionLost, "Socket error, event: " + eventName + ";", exception));
            
            return DisconnectAsync(disconnectedEventArgs);
        }
        
        /// <summary>
        /// Only logs; the state is changed by DisconnectAsync, not by this callback.
        /// </summary>
        private void OnDisconnected()
        {
            Log.Info(LogCategory.Ixtalor, $"Disconnected. State - {_state}");
        }
       
        /// <summary>
        /// Tells the client whether the network is up; the previous status is only logged.
        /// </summary>
        private void OnNetworkStatusChanged(
            NetworkStatus previous, NetworkStatus current)
        {
            Log.Info(LogCategory.Ixtalor, $"Network status changed from - {previous}, to - {current}");
            _ixtalorClient.SetNetworkAvailable(current.IsConnected);
        }

        private void OnProxyStatusChanged(ProxyStatus status)
        {
            Log.Info(LogCategory.Ixtalor, $"Proxy status changed: host - {status.Host}, port - {status.Port}");
            _ixtalorClient.SetProxy(status.Host, status.Port);
        }
        
        /// <summary>
        /// Forwards the app's pause to the client; this stays wired from the constructor until
        /// Dispose.
        /// </summary>
        private void OnGamePaused()
        {
            _ixtalorClient.Pause(); 
        }

        private void OnGameResumed()
        {
            _ixtalorClient.Resume();
        }
        
        /// <summary>
        /// Guard used by ConnectAsync, Subscribe and SendAsync.
        /// </summary>
        private void VerifyDispose()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(IxtalorMessagingService));
            }
        }
        
        /// <summary>
        /// The caller must hold _subscriptionsLock; this creates the set on first use of a message
        /// type.
        /// </summary>
        private HashSet<Subscription> EnsureHasSubscriptionSetForType(string subscriptionKey)
        {
            if (!_subscriptionSets.TryGetValue(subscriptionKey, out var subscriptionSet))
            {
                subscriptionSet = new HashSet<Subscription>();
                _subscriptionSets[subscriptionKey] = subscriptionSet;
            }

            return subscriptionSet;
        }
        
        private void CheckUnsubscribed()
        {
        }
        
        /// <summary>
        /// Raises Message for every incoming message before any lookup. It then copies the handlers
        /// for its Message-Entity-Type into an array under the lock, so handlers can subscribe or
        /// unsubscribe during delivery without holding the lock. Handlers run later on the game
        /// thread, so both returns give an already completed task.
        /// </summary>
        private Task OnReceivedAsync(IXTALOR.Message<string> message)
        {
            var command = message.Headers["Message-Entity-Type"];
            Log.Info(LogCategory.Ixtalor, $"Message received:{command}. State - {_state}");
            Message(command);

            // A missing or unparsable timestamp header gives 0, and that 0 is written into
            // timestamp-holding payloads.
            if (TryParseTimestamp(message, out var timestamp))
            {
                TimestampReceived(timestamp, command);
            }
            else
            {
                timestamp = 0L;
            }

            Subscription[] relevantSubscriptions = null;
            lock (_subscriptionsLock)
            {
                if (_subscriptionSets.TryGetValue(command, out var subscriptionSet))
                {
                    relevantSubscriptions = subscriptionSet.ToArray();
                }
            }

            if (relevantSubscriptions.IsNullOrEmpty()) 
            {
                return TaskUtils.CompletedTask;
            }
            
            var payloadJson = message.Payload;
            
            Log.Debug(LogCategory.Ixtalor, "Message payload: " + payloadJson);
            
            // Decodes once per payload type. With two handlers for FooPayload and one for
            // BarPayload, Decode runs twice, and the two FooPayload handlers share the same
            // payload object.
            var subscriptionsByPayloadType = relevantSubscriptions.GroupBy(s => s.PayloadRuntimeType);
            foreach (var subscriptions in subscriptionsByPayloadType)
            {
                if (TryParsePayload(payloadJson, subscriptions.Key, out var payload, out var mce))
                {
                    // The timestamp is written into the shared payload before any handler for this
                    // type is queued.
                    if (payload is ITimestampHolder timestampHolder)
                    {
                        timestampHolder.Timestamp = timestamp;
                    }
                    
                    foreach (var subscription in subscriptions)
                    {
                        // Builds a Message<TPayload> through its (messageType, payload)
                        // constructor, because the payload type is known only at run time.
                        var payloadInstance = Activator.CreateInstance(subscription.MessageRuntimeType, command, payload);
                        // Each handler is queued to the game thread and called with DynamicInvoke
                        // there, rather than here.
                        InvokeOnGameThread(() => subscription.Delegate.DynamicInvoke(payloadInstance));
                    }
                }
                else
                {
                    // A decode failure affects only this payload type's handlers.
                    // ProcessMessageError is raised on the game thread, and the remaining groups
                    // are still delivered.
                    InvokeOnGameThread(() => ProcessMessageError(command, mce));
                    Log.Error(LogCategory.Ixtalor, $"Can't convert message payload to desired type: {mce.Message}. " + 
                                          $"Message: {payloadJson}", mce);
                }
            }
            
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Catches only MessageCoderException; any other exception from the decoder propagates out
        /// of OnReceivedAsync.
        /// </summary>
        private bool TryParsePayload(string payloadJson, Type payloadType, out object payload, out MessageCoderException mce)
        {
            mce = null;
            try
            {
                payload = _messageCoder.Decode(payloadJson, payloadType);
                return true;
            }
            catch (MessageCoderException e)
            {
                mce = e;
                payload = null;
                return false;
            }
        }
        
        /// <summary>
        /// Hands the action to the thread environment without waiting for it to run.
        /// </summary>
        private void InvokeOnGameThread(Action action)
        {
            _threadEnvironment.MarshalAsync(action);
        }

        /// <summary>
        /// Returns false and logs when the timestamp header is absent or not a long, leaving
        /// timestamp at 0; a header of "12345" yields 12345.
        /// </summary>
        private static bool TryParseTimestamp(IXTALOR.Message<string> message, out long timestamp)
        {
            timestamp = 0L;
            
            if (!message.Headers.TryGetValue(TimestampHeaderKey, out var timestampHeader))
            {
                Log.Error("There is no timestamp header in message " + message.Headers["Message-Entity-Type"]);
                return false;
            }

            if (!long.TryParse(timestampHeader, out timestamp))
            {
                Log.Error("Timestamp header in message " + message.Headers["Message-Entity-Type"] +
                               " couldn't be parsed. Timestamp header: " + timestampHeader);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Calls to this method are compiled only when DEV_BUILD is defined.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private static void LogTimestampReceived(IXTALOR.Message<string> message, long timestamp)
        {
            var command = message.Headers["Message-Entity-Type"];
            Log.Info($"Message {command} received with timestamp: {timestamp}");
        }

        /// <summary>
        /// Value-type entry in the per-type handler sets. Equality covers the delegate and both
        /// runtime types, so the same handler with different payload types counts as separate
        /// entries.
        /// </summary>
        private readonly struct Subscription : IEquatable<Subscription>
        {
            public readonly Delegate Delegate;
            public readonly Type MessageRuntimeType;
            public readonly Type PayloadRuntimeType;

            public Subscription(Delegate @delegate, Type messageRuntimeType, Type payloadRuntimeType)
            {
                Delegate = @delegate;
                MessageRuntimeType = messageRuntimeType;
                PayloadRuntimeType = payloadRuntimeType;
            }

            public override bool Equals(object obj)
            {
                return obj is Subscription && Equals((Subscription) obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Combines the three hash codes with the multiplier 397, using unchecked
                    // arithmetic so overflow wraps instead of throwing.
                    var hashCode = Delegate.GetHashCode();
                    hashCode = (hashCode * 397) ^ MessageRuntimeType.GetHashCode();
                    hashCode = (hashCode * 397) ^ PayloadRuntimeType.GetHashCode();
                    return hashCode;
                }
            }

            public bool Equals(Subscription other)
            {
                return Equals(Delegate, other.Delegate) && MessageRuntimeType == other.MessageRuntimeType &&
                       PayloadRuntimeType == other.PayloadRuntimeType;
            }
        }
    }

    /// <summary>
    /// Converts a payload's Timestamp, set in OnReceivedAsync from the timestamp header, with
    /// MillisecondsToDateTime; a missing header leaves Timestamp at 0.
    /// </summary>
    public static class TimestampHolderExtensions
    {
        public static DateTime GetTime(this ITimestampHolder timestampHolder) 
            => timestampHolder.Timestamp.MillisecondsToDateTime();
    }
}
