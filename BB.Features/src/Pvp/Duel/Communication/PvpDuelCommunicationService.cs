/*
 * Bridges the duel feature and the messaging layer. Connecting first drops any live connection and
 * its subscriptions, then subscribes to a fixed set of server message types before connecting, so
 * handlers are already registered when the connection opens. Each incoming typed payload is
 * forwarded unchanged into the duel event bus. Outgoing sends go through the messenger and then
 * raise a message-sent event on the same bus. Cancellation observed after either await yields an
 * empty operation result instead of the connect result, and Dispose unsubscribes and starts a
 * disconnect without awaiting it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Events;
using BB.Messaging;
using BB.MonosyneExt;
using Core;
using Core.Utils;

namespace BB.Features.Pvp.Duel.Communication {
    internal class PvpDuelCommunicationService : IPvpDuelCommunicationService {
        private readonly IPvpDuelEventBus _eventBus;
        private readonly IMessagingService _messagingService;
        private readonly IPvpDuelNetworkConnector _networkConnector;

        /// <summary>
        /// Disposables for the current message subscriptions. SubscribeOnMessages replaces the
        /// whole list, so the previous list has to be disposed before it is overwritten.
        /// </summary>
        private List<IDisposable> _subscriptions;

        public PvpDuelCommunicationService(IPvpDuelEventBus eventBus,
                                           IMessagingService messagingService,
                                           IPvpDuelNetworkConnector networkConnector) {
            _eventBus = eventBus;
            _messagingService = messagingService;
            _networkConnector = networkConnector;
        }

        public async Task<IOperationResult<PvpDuelMessagingConnectResult>> ConnectAsync(CancellationToken token) {
            // Reconnecting while connected tears down the old session first, so handlers from it
            // do not stay attached alongside the new ones.
            if (_networkConnector.IsConnected) {
                UnsubscribeFromMessages();
                await _networkConnector.DisconnectAsync();

                // Cancelled during the disconnect: the service is left disconnected with no
                // subscriptions, and the caller gets an empty result.
                if (token.IsCancellationRequested) {
                    return new OperationResult<PvpDuelMessagingConnectResult>();
                }
            }

            // Also needed when not connected, for example after a failed connect, because that
            // attempt left its subscriptions in place and the next line would overwrite the list
            // without disposing them.
            UnsubscribeFromMessages();
            SubscribeOnMessages();
            var result = await _networkConnector.ConnectAsync(token);
            // If cancelled after connecting, the caller gets an empty result even though the
            // connection and subscriptions may now be live.
            return token.IsCancellationRequested ? new OperationResult<PvpDuelMessagingConnectResult>() : new OperationResult<PvpDuelMessagingConnectResult>(result);
        }

        /// <summary>
        /// The token is not used; the disconnect itself is not cancellable here.
        /// </summary>
        public Task DisconnectAsync(CancellationToken token) {
            UnsubscribeFromMessages();
            return _networkConnector.DisconnectAsync();
        }

        /// <summary>
        /// Sends with a bare request as payload. The sent event is raised only after Send returns,
        /// so a throwing Send raises nothing.
        /// </summary>
        public void Send(string message) {
            _messagingService.Messenger.Send(message, new MessagingServiceRequest());
            _eventBus.Raise(PvpDuelMessageSentEvent.Default);
        }

        public void Send<T>(string message, T dto) where T : MessagingServiceRequest {
            _messagingService.Messenger.Send(message, dto);
            _eventBus.Raise(PvpDuelMessageSentEvent.Default);
        }

        public void Dispose() {
            UnsubscribeFromMessages();
            _networkConnector.DisconnectAsync().AvoidUnobserved();
        }

        /// <summary>
        /// Maps each server message type string to the DTO type it is deserialised into. A new
        /// server message needs an entry here to reach the event bus.
        /// </summary>
        private void SubscribeOnMessages() {
            _subscriptions = new List<IDisposable>() {
                    SubscribeOnMessage<PvpOpponentForfeitedDto>
                            (dto => _eventBus.Raise(dto), "FORFEIT"),
                    SubscribeOnMessage<PvpDuelStartDto>
                            (dto => _eventBus.Raise(dto), "ROUND_START"),
                    SubscribeOnMessage<PvpDuelFinishDto>
                            (dto => _eventBus.Raise(dto), "ROUND_FINISH"),
                    SubscribeOnMessage<PvpFogUsedDto>
                            (dto => _eventBus.Raise(dto), "FOG_USED"),
                    SubscribeOnMessage<PvpPowerupFailedDto>
                            (dto => _eventBus.Raise(dto), "POWERUP_FAILED"),
                    SubscribeOnMessage<PvpBadBingoDto>
                            (dto => _eventBus.Raise(dto), "BAD_BINGO"),
                    SubscribeOnMessage<PvpLateBingoDto>
                            (dto => _eventBus.Raise(dto), "LATE_BINGO"),
                    SubscribeOnMessage<PvpChatMessageReceivedDto>
                            (dto => _eventBus.Raise(dto), "EMOTION_RECEIVE"),
                    SubscribeOnMessage<PvpBallsDto>
                            (p => _eventBus.Raise(p), "BALL_CHUNK_ANNOUNCED"),
                    SubscribeOnMessage<PvpUpdatedCardDto>
                            (p => _eventBus.Raise(p), "CARD_UPDATE"),
                    SubscribeOnMessage<PvpMatchingTimeoutDto>
                            (dto => _eventBus.Raise(dto), "MATCHING_TIMEOUT"),
            };
        }

        private void UnsubscribeFromMessages() {
            _subscriptions.DisposeAll();
        }

        /// <summary>
        /// The local function unwraps Message&lt;T&gt; so that handlers receive only the payload.
        /// The returned disposable ends this one subscription.
        /// </summary>
        private IDisposable SubscribeOnMessage<T>(Action<T> action, string messageType) where T : class {
            void ClosureMethod(Message<T> message) => action.Invoke(message.Payload);
            return _messagingService.Messenger.Subscribe<T>(ClosureMethod, messageType);
        }
    }
}
