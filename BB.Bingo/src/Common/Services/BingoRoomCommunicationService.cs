/*
 * Bridges the messaging service and the bingo room. Connecting first replaces all message
 * subscriptions, each server message type is then relayed to one event source of the room
 * aggregator, and disconnecting tears the subscriptions down again. Callers can hold off a
 * disconnect with handles from DeferDisconnectAsync, and DisconnectAsync waits until all of them
 * are disposed. Sends go straight to the messenger, and the async send forms complete at once. The
 * messaging service's own Disconnected event is forwarded from construction until Dispose.
 */
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Controllers;
using BB.Messaging;
using Core;
using Core.Events;
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Services
{
    /// <summary>
    /// Connects the room through the network connector and, while connected, raises each server
    /// round message on the room's event aggregator (BingoEventAggregator.Service); the server's
    /// ERROR message is raised as ErrorOccurred with its reason code.
    /// </summary>
    internal class BingoRoomCommunicationService : IBingoRoomCommunicationService, IDisposable
    {
        private readonly IMessagingService _messagingService;
        private readonly IBingoRoomNetworkConnector _networkConnector;
        private readonly BingoCommunicationServiceEventsAggregator _events;

        /// <summary>
        /// Holds the handles of the relays and the error subscription. Only these are disposed on
        /// reconnect, disconnect and Dispose; handles returned to outside callers of
        /// SubscribeOnMessage are not.
        /// </summary>
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>();
        /// <summary>
        /// Counts the deferral handles not yet disposed. _deferralsReleased exists while the count
        /// is above zero and completes when it drops back to zero.
        /// </summary>
        private int _deferrals;
        private TaskCompletionSource<bool> _deferralsReleased;

        public BingoRoomCommunicationService(IMessagingService messagingService,
            IBingoRoomNetworkConnector networkConnector, BingoEventAggregator eventAggregator)
        {
            _messagingService = messagingService;
            _networkConnector = networkConnector;
            _events = eventAggregator.Service;
            // Attached for the object's whole lifetime and removed only in Dispose.
            _messagingService.Disconnected += OnDisconnected;
        }

        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<BingoServiceException> ErrorOccurred = delegate { };
        public event Action<MessagingDisconnectedEventArgs> Disconnected = delegate { };

        public Task<IDisposable> DeferDisconnectAsync()
        {
            // Only the step from 0 to 1 creates a new completion source. Example: two calls raise
            // the count to 2 and share one source; disposing both handles brings it back to 0 and
            // completes that source.
            if (_deferrals++ == 0) _deferralsReleased = new TaskCompletionSource<bool>();

            IDisposable handle = new Disposable(() =>
            {
                if (--_deferrals == 0) _deferralsReleased.TrySetResult(true);
            });
            // The handle is returned as an already completed task; nothing is awaited.
            return Task.FromResult(handle);
        }

        /// <summary>
        /// Handlers are attached before connecting, so messages arriving right after the
        /// connection opens are not missed.
        /// </summary>
        public async Task<IOperationResult<BingoMessagingConnectResult>> ConnectAsync(RoomConnectionSettings settings, IViewContext viewContext, CancellationToken token)
        {
            // Old subscriptions are dropped first, so a second connect does not relay each message
            // twice.
            UnsubscribeFromMessages();
            SubscribeOnMessages();
            var result = await _networkConnector.ConnectAsync(settings, token);
            // On cancellation an empty result replaces the connector's result, but the
            // subscriptions made above stay attached.
            return token.IsCancellationRequested
                ? new OperationResult<BingoMessagingConnectResult>()
                : new OperationResult<BingoMessagingConnectResult>(result);
        }

        /// <summary>
        /// Waits until every handle of DeferDisconnectAsync is disposed.
        /// </summary>
        public async Task DisconnectAsync(IViewContext viewContext, CancellationToken token)
        {
            // With no deferrals the wait is skipped. Otherwise it resumes only after the last
            // handle is disposed, and only then are the relays removed and the connector
            // disconnected.
            if (_deferrals > 0) await _deferralsReleased.Task;
            UnsubscribeFromMessages();
            await _networkConnector.DisconnectAsync(token);
        }

        public IDisposable SubscribeOnMessage<T>(Action<T> action, string messageType, bool process = false) where T : class
        {
            // Unwraps the message so the action sees only the payload. The returned handle belongs
            // to the caller.
            void Handler(Message<T> message) => action.Invoke(message.Payload);
            return _messagingService.Messenger.Subscribe<T>(Handler, messageType);
        }

        public void Send(string message)
        {
            // A bare request is sent for messages that carry no payload.
            _messagingService.Messenger.Send(message, new MessagingServiceRequest());
        }

        public void Send<T>(string message, T dto) where T : MessagingServiceRequest
        {
            _messagingService.Messenger.Send(message, dto);
        }

        /// <summary>
        /// Sending is synchronous, so the returned task is already completed and says nothing about
        /// delivery.
        /// </summary>
        public Task SendAsync(string message)
        {
            Send(message);
            return Task.CompletedTask;
        }

        public Task SendAsync<T>(string message, T dto) where T : MessagingServiceRequest
        {
            Send(message, dto);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes the handler and the relays but does not disconnect the connector.
        /// </summary>
        public void Dispose()
        {
            _messagingService.Disconnected -= OnDisconnected;
            UnsubscribeFromMessages();
        }

        private void SubscribeOnMessages()
        {
            Relay(MessagesConstants.RoundStats, _events.RoundStatsUpdated);
            Relay(MessagesConstants.RoomUpdate, _events.RoomUpdated);
            Relay(MessagesConstants.RoundStateChange, _events.RoundStateChanged);
            Relay(MessagesConstants.CountDownSynch, _events.RoundTimerUpdated);
            Relay(MessagesConstants.GameBallUpdate, _events.BallsReceived);
            Relay(MessagesConstants.GameWinResult, _events.GoodBingoCalled);
            Relay(MessagesConstants.GameBadBingo, _events.BadBingoCalled);
            Relay(MessagesConstants.GameLateBingo, _events.LateBingoCalled);
            Relay(MessagesConstants.GameSurpassedBingo, _events.SurpassedBingoCalled);
            Relay(MessagesConstants.GameBingoCancelled, _events.CancelBingoCalled);
            Relay(MessagesConstants.WinnerNotification, _events.UserWon);
            Relay(MessagesConstants.GameUserJoin, _events.UserJoinedRound);
            Relay(MessagesConstants.GameUserGranted, _events.UserGranted);
            Relay(MessagesConstants.GameUserQueued, _events.UserQueued);
            Relay(MessagesConstants.GameCards, _events.UserRoundConfigReceived);
            Relay(MessagesConstants.GameCardsUpdate, _events.UserRoundUpdated);
            Relay(MessagesConstants.GameUserGetPowerups, _events.PowerupsUpdated);
            Relay(MessagesConstants.GameUserQuit, _events.UserQuit);
            Relay(MessagesConstants.UserJoinedRoom, _events.UserJoinRoom);
            Relay(MessagesConstants.UserExitedRoom, _events.UserLeftRoom);
            // BadRequest is raised as BingoRoomErrorOccurred on the aggregator. GameError, below,
            // raises this service's own ErrorOccurred instead.
            Relay(MessagesConstants.BadRequest, _events.BingoRoomErrorOccurred);
            Relay(MessagesConstants.GameCardFreeze, _events.CardFreezeCalled);
            Relay(MessagesConstants.GameRoundFreeze, _events.RoundFreezeStarted);
            Relay(MessagesConstants.GameRewards, _events.UserRoundEnded);
            Relay(MessagesConstants.RoomReload, _events.RoomReloadRequired);
            Relay(MessagesConstants.BingoCardReceived, _events.BingoCardReceived);
            Relay(MessagesConstants.DaubOMeterData, _events.DaubOMeterRoundStarted);
            Relay(MessagesConstants.CatchBird, _events.CatchToCollectDataUpdated);
            // The error payload's reason_code becomes a BingoServiceException tagged with
            // GameError.
            _subscriptions.Add(SubscribeOnMessage<BingoRoomErrorDataModel>(
                error => ErrorOccurred(new BingoServiceException(error.reason_code, MessagesConstants.GameError)),
                MessagesConstants.GameError));
        }

        /// <summary>
        /// The source's Raise is used as the handler, so each message's payload is raised
        /// unchanged.
        /// </summary>
        private void Relay<T>(string messageType, EventSource<T> source) where T : class
        {
            _subscriptions.Add(SubscribeOnMessage<T>(source.Raise, messageType));
        }

        private void UnsubscribeFromMessages()
        {
            // Disposes every handle and then clears the list, so a later call does not dispose the
            // same handles again.
            _subscriptions.ForEach(subscription => subscription.Dispose());
            _subscriptions.Clear();
        }

        private void OnDisconnected(MessagingDisconnectedEventArgs args)
        {
            Disconnected(args);
        }
    }
}
