/*
 * Provides a base for protocols that translate between an application message type and a wire
 * message type. Send encodes a message, passes it to SendOther, beats the send heartbeat and then
 * calls OnSent. Wire messages enter through OnReceived(TOtherMessage), which beats the receive
 * heartbeat, decodes and validates the message, offers it to pending WaitFor waiters and otherwise
 * raises Received. Start stores the connection id, then runs BeforeStart and StartHandshake in
 * that order. Stop cancels the start handshake, stops the heartbeats, runs BeforeStop, runs a
 * time-limited StopHandshake when graceful, and finally runs AfterStop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.Protocols
{
    using IXTALOR.Log;

    public abstract class AbstractProtocol<TMessage, TOtherMessage> : IProtocol<TMessage>
    {
        private static readonly Logger Log = LogManager.GetLogger("AbstractProtocol");

        protected string ConnectionId { get; private set; }
        /// <summary>
        /// Set to true at the start of Stop and never cleared anywhere in this class.
        /// </summary>
        protected bool StopCalled { get; private set; }

        /// <summary>
        /// Upper bound on the graceful stop handshake; Stop arms _stopHandshakeCts with it only
        /// when a graceful stop begins.
        /// </summary>
        private readonly TimeSpan _stopHandshakeTimeout;

        private Heartbeat _receiveHeartbeat;
        private Heartbeat _sendHeartbeat;

        protected abstract TOtherMessage Encode(TMessage message);
        protected abstract TMessage Decode(TOtherMessage message);
        protected abstract Task SendOther(TOtherMessage message, CancellationToken cancellationToken);

        /// <summary>
        /// Canceled by Stop so that an in-flight StartHandshake sees the stop. Once canceled it
        /// stays canceled, so a Start after Stop receives an already canceled token.
        /// </summary>
        private readonly CancellationTokenSource _startHandshakeCts = new CancellationTokenSource();
        private readonly CancellationTokenSource _stopHandshakeCts = new CancellationTokenSource();

        /// <summary>
        /// Each event starts with an empty handler, so the Invoke* helpers below never call a null
        /// delegate.
        /// </summary>
        public event Action<string> Delivered = _ => { };
        public event Action<string> ErrorOccurred = _ => { };
        public event Action HeartbeatLost = () => { };
        public event Action HeartbeatRestored = () => { };

        /// <summary>
        /// WaitFor subscribes here. A handler sets Handled on the shared args to keep the message
        /// from reaching OnReceived(TMessage) and Received.
        /// </summary>
        private event Action<MessageReceivedArgs<TMessage>> InternalReceived = _ => { };

        protected AbstractProtocol(TimeSpan stopHandshakeTimeout)
        {
            _stopHandshakeTimeout = stopHandshakeTimeout;
        }

        public async Task Start(string connectionId)
        {
            ConnectionId = connectionId;
            // BeforeStart completes before StartHandshake begins; an exception from either one
            // propagates to the caller of Start.
            await BeforeStart().ConfigureAwait(false);
            await StartHandshake(_startHandshakeCts.Token).ConfigureAwait(false);
        }

        public async Task Send(TMessage message, CancellationToken cancellationToken)
        {
            var encoded = Encode(message);
            Log.Info("ConnectionId " + ConnectionId + ": Sending message");
            await SendOther(encoded, cancellationToken).ConfigureAwait(false);
            Log.Info("ConnectionId " + ConnectionId + ": Message sent");
            // The send heartbeat is beaten only after SendOther succeeds. A failed send throws
            // before this line, which also skips OnSent.
            _sendHeartbeat?.Beat();
            OnSent(message);
        }

        public event Func<TMessage, Task> Received;

        public async Task Stop(bool graceful)
        {
            Log.Info($"ConnectionId {ConnectionId}: Stop(graceful = {graceful}) called");
            StopCalled = true;

            /// send cancellation signal to start handshake if still ongoing.
            _startHandshakeCts.Cancel();

            /// stop heartbeat (if configured)
            /// note: after this point heartbeat events may (theoretically) still raise
            StopHeartbeat();

            // BeforeStop runs after the heartbeats are stopped and before any stop handshake.
            BeforeStop(graceful);

            if (graceful)
            {
                // The timeout clock starts only here. A canceled handshake is logged as a warning
                // and any other failure as an error, and neither case prevents AfterStop from
                // running.
                _stopHandshakeCts.CancelAfter(_stopHandshakeTimeout);
                try
                {
                    await StopHandshake(_stopHandshakeCts.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException oce)
                {
                    Log.Warn("ConnectionId " + ConnectionId + ": Stop handshake canceled", oce);
                }
                catch (Exception ex)
                {
                    Log.Error("ConnectionId " + ConnectionId + ": Stop handshake failed", ex);
                }
            }

            // AfterStop runs for both graceful and abrupt stops.
            await AfterStop(graceful).ConfigureAwait(false);
        }

        public void TriggerReceiveHeartbeat()
        {
            // Lets callers feed the receive heartbeat without a message passing through
            // OnReceived. It does nothing to a heartbeat when none is configured.
            _receiveHeartbeat?.Beat();
            OnTriggerReceiveHeartbeat();
        }

        protected virtual Task BeforeStart()
        {
            return Task.CompletedTask;
        }

        protected virtual Task StartHandshake(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected virtual void BeforeStop(bool graceful)
        {
        }

        protected virtual Task StopHandshake(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected virtual Task AfterStop(bool graceful)
        {
            return Task.CompletedTask;
        }

        protected virtual void OnTriggerReceiveHeartbeat()
        {
        }

        protected virtual void OnSent(TMessage message)
        {
        }

        protected virtual void Receiving(TOtherMessage message)
        {
        }

        protected virtual void Receiving(TMessage message)
        {
        }

        /// <summary>
        /// The default accepts every message. Returning false drops the message silently, before
        /// any waiter or Received handler sees it.
        /// </summary>
        protected virtual bool Validate(TMessage message)
        {
            return true;
        }

        /// <summary>
        /// The heartbeat is beaten first, so even messages that later fail validation count as
        /// liveness. The two Receiving overloads observe the message before and after Decode.
        /// Because the method is not async, an exception from Decode or a hook is thrown to the
        /// caller directly instead of being returned as a faulted task.
        /// </summary>
        protected Task OnReceived(TOtherMessage otherMessage)
        {
            Log.Debug("ConnectionId " + ConnectionId + ": OnReceived routine started.");
            _receiveHeartbeat?.Beat();

            Receiving(otherMessage);

            var message = Decode(otherMessage);
            Receiving(message);

            if (!Validate(message))
            {
                Log.Info("ConnectionId " + ConnectionId + ": Validate returned 'false'. Skip raising 'Received' event.");
                return Task.CompletedTask;
            }

            var eventArgs = new MessageReceivedArgs<TMessage>(message);
            // The invoke is synchronous, and every subscribed waiter sees the same args. A single
            // message can therefore complete several waiters whose match accepts it.
            InternalReceived.Invoke(eventArgs);
            if (eventArgs.Handled)
            {
                Log.Info("ConnectionId " + ConnectionId + ": Message handled via 'InternalReceived' event. Skip raising 'Received' event.");
                return Task.CompletedTask;
            }

            return OnReceived(message);
        }

        /// <summary>
        /// Subclasses can override this to intercept unclaimed messages; the default raises
        /// Received.
        /// </summary>
        protected virtual Task OnReceived(TMessage message)
        {
            return InvokeReceived(message);
        }

        protected Task InvokeReceived(TMessage message)
        {
            Log.Info("ConnectionId " + ConnectionId + ": Raising 'Received' event.");
            return Received.InvokeAsync(message);
        }

        protected void InvokeDelivered(string messageId)
        {
            Delivered.Invoke(messageId);
        }

        protected void InvokeErrorOccurred(string errorMessage)
        {
            ErrorOccurred.Invoke(errorMessage);
        }

        protected void InvokeHeartbeatLost()
        {
            HeartbeatLost.Invoke();
        }

        protected void InvokeHeartbeatRestored()
        {
            HeartbeatRestored.Invoke();
        }

        /// <summary>
        /// Resolves with the first message for which match returns true, and stays subscribed to
        /// InternalReceived until then. RunContinuationsAsynchronously keeps the awaiting code from
        /// running inline inside OnReceived. Only messages that arrive after this call starts are
        /// considered. The finally block unsubscribes on result, cancellation or error.
        /// </summary>
        protected async Task<TMessage> WaitFor(Func<TMessage, bool> match, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<TMessage>(TaskCreationOptions.RunContinuationsAsynchronously);

            var registration = cancellationToken.Register(() => tcs.TrySetCanceled());

            void OnMessageReceived(MessageReceivedArgs<TMessage> e)
            {
                if (!match(e.Message))
                {
                    return;
                }

                // TrySetResult fails when the task is already canceled or completed; the message
                // is then left unclaimed and can still reach Received.
                if (!tcs.TrySetResult(e.Message))
                {
                    return;
                }

                e.Handled = true;
                registration.Dispose();
            }

            InternalReceived += OnMessageReceived;

            try
            {
                return await tcs.Task.ConfigureAwait(false);
            }
            finally
            {
                InternalReceived -= OnMessageReceived;
            }
        }

        /// <summary>
        /// Subscribes the waiter before sending, so a reply that arrives during Send is still
        /// matched. If Send throws, canceling exceptionCts cancels the wait so its handler
        /// unsubscribes, and the send exception is rethrown. Caller cancellation reaches both the
        /// send and the wait.
        /// </summary>
        protected async Task<TMessage> SendAndWaitFor(TMessage message, Func<TMessage, bool> match, CancellationToken cancellationToken)
        {
            using var exceptionCts = new CancellationTokenSource();
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, exceptionCts.Token);
            var waitTask = WaitFor(match, linkedCts.Token);

            try
            {
                await Send(message, cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                exceptionCts.Cancel();
                throw;
            }

            return await waitTask.ConfigureAwait(false);
        }

        /// <summary>
        /// A non-positive interval disables that direction. Only the send threshold is scaled by
        /// tolerance: sendIntervalMs 10000 with tolerance 0.8 gives 8000 ms, while
        /// receiveIntervalMs 10000 stays at 10000 ms. Only the receive heartbeat reports Restored;
        /// a send loss goes to HandleSendHeartbeatLost instead of a public event.
        /// </summary>
        protected void SetupHeartbeat(int receiveIntervalMs, int sendIntervalMs, float tolerance, TimeSpan checkInterval)
        {
            if (receiveIntervalMs > 0)
            {
                Log.Info($"ConnectionId {ConnectionId}: Setting up receive heartbeat with threshold {receiveIntervalMs}ms");
                _receiveHeartbeat = new Heartbeat(TimeSpan.FromMilliseconds(receiveIntervalMs), checkInterval, "RECEIVE");
                _receiveHeartbeat.Lost += OnReceiveHeartbeatLost;
                _receiveHeartbeat.Restored += OnReceiveHeartbeatRestored;
                _receiveHeartbeat.Start();
            }
            else
            {
                Log.Info("ConnectionId " + ConnectionId + ": No receive heartbeat is set up");
            }

            if (sendIntervalMs > 0)
            {
                Log.Info($"ConnectionId {ConnectionId}: Setting up send heartbeat with threshold {sendIntervalMs}ms");
                _sendHeartbeat = new Heartbeat(TimeSpan.FromMilliseconds(sendIntervalMs * tolerance), checkInterval, "SEND");
                _sendHeartbeat.Lost += OnSendHeartbeatLost;
                _sendHeartbeat.Start();
            }
            else
            {
                Log.Info("ConnectionId " + ConnectionId + ": No send heartbeat is set up");
            }
        }

        protected virtual Task HandleSendHeartbeatLost()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The handlers are removed before each heartbeat is stopped. The fields themselves stay
        /// set, so the null checks elsewhere still see the stopped instances.
        /// </summary>
        private void StopHeartbeat()
        {
            if (_receiveHeartbeat != null)
            {
                Log.Info("ConnectionId " + ConnectionId + ": Stopping receive heartbeat");
                _receiveHeartbeat.Lost -= OnReceiveHeartbeatLost;
                _receiveHeartbeat.Restored -= OnReceiveHeartbeatRestored;
                _receiveHeartbeat.Stop();
            }

            if (_sendHeartbeat != null)
            {
                Log.Info("ConnectionId " + ConnectionId + ": Stopping send heartbeat");
                _sendHeartbeat.Lost -= OnSendHeartbeatLost;
                _sendHeartbeat.Stop();
            }
        }

        private void OnReceiveHeartbeatLost()
        {
            Log.Info("ConnectionId " + ConnectionId + ": Receive heartbeat lost");
            // Restarts the receive heartbeat immediately, then raises HeartbeatLost.
            _receiveHeartbeat.Start();
            InvokeHeartbeatLost();
        }

        private void OnReceiveHeartbeatRestored()
        {
            Log.Info("ConnectionId " + ConnectionId + ": Receive heartbeat restored");
            InvokeHeartbeatRestored();
        }

        /// <summary>
        /// This is async void because it is an event handler. An exception from
        /// HandleSendHeartbeatLost is caught and logged, and in that case the send heartbeat is not
        /// restarted.
        /// </summary>
        private async void OnSendHeartbeatLost()
        {
            Log.Info("ConnectionId " + ConnectionId + ": Send heartbeat lost");

            try
            {
                await HandleSendHeartbeatLost().ConfigureAwait(false);
                _sendHeartbeat.Start();
                Log.Info("ConnectionId " + ConnectionId + ": Send heartbeat restarted");
            }
            catch (Exception ex)
            {
                Log.Error("ConnectionId " + ConnectionId + ": Send heartbeat failed", ex);
            }
        }
    }
}
