/*
 * Connects the slot game to a messaging service. It subscribes to server commands, turns their
 * payloads into private events, and offers async methods that send a command and then wait for the
 * matching event, bounded by cancellation tokens and timeouts from dynamic config.
 * SubscribeOnMessages must run before any send, because it is the only place that sets the
 * messenger. Failures, timeouts and connection changes go to the slot error handler with fixed
 * numeric codes. When retry is enabled in the settings, spin and event waits are raced against
 * server retry messages and restarted a limited number of times.
 */
using BB.Features.Communication.Common.RequestConveyors;
using BB.Messaging;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Payloads;
using BB.Utils;

using Core;
using Core.Events;
using Core.Utils;

using DynamicConfig;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using XLog;

using OperationResult = Core.OperationResult;
using BB.MonosyneExt;

namespace BB.Slots.Common.Networking.Services
{
    internal class SlotServiceApi : ISlotServiceApi, IDisposable
    {
        private readonly ISlotUserSession _userSession;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly ISlotErrorHandler _slotErrorHandler;
        private readonly ISlotRetrySettings _slotRetrySettings;
        private readonly IProgressiveJackpotApi _progressiveJackpotApi;
        private readonly IResponseDataCollector _responseDataCollector;
        private readonly Func<IMessagingService> _messagingServiceFactory;
        private readonly Func<IMessageServiceLifecycle> _messageServiceLifecycleFactory;
        private IMessagingService _messagingService;
        /// <summary>
        /// The service is created by the factory on first access and then cached, so
        /// SpinInternalAsync, ProcessEventAsync and Disconnect can create it even if
        /// SubscribeOnMessages has not run yet.
        /// </summary>
        private IMessagingService MessagingService =>
            _messagingService = _messagingService ?? _messagingServiceFactory();

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SlotServiceApi));
        private IMessageServiceLifecycle _messagingServiceLifecycle;
        private IMessenger _messenger;
        /// <summary>
        /// Each event starts with an empty handler, so Invoke never meets a null delegate even when
        /// no one is waiting.
        /// </summary>
        private event Action RawSlotDataReceived = () => { };
        private event Action<SlotDataModel> SlotDataReceived = a => { };
        private event Action<SpinResultDataModel> SpinResultReceived = a => { };
        private event Action<SpinRetryPayload> SpinRetryReceived = a => { };

        /// <summary>
        /// WaitForUsersAsync subscribes to this source with replay and clears it afterwards; the
        /// only writer is HandleRoomUserListPayload.
        /// </summary>
        private readonly HistoricalEventSource<RoomUserListPayload> _roomUserListReceived =
            new HistoricalEventSource<RoomUserListPayload>();

        /// <summary>
        /// Set only by SetSlotParams and copied into every spin and process-event packet; until it
        /// is set, the packets carry a null dmoVersion.
        /// </summary>
        private string _dmoVersion;
        /// <summary>
        /// Holds the messenger subscriptions made in SubscribeOnMessages; UnsubscribeFromMessages
        /// disposes them.
        /// </summary>
        private CompositeDisposable _subscriptions;


        public SlotServiceApi(Func<IMessagingService> messagingServiceFactory,
            Func<IMessageServiceLifecycle> messageServiceLifecycleFactory, ISlotUserSession userSession,
            IDynamicConfig dynamicConfig, ISlotErrorHandler slotErrorHandler, ISlotRetrySettings slotRetrySettings,
            IProgressiveJackpotApi progressiveJackpotApi, IResponseDataCollector responseDataCollector)
        {
            _messagingServiceFactory = messagingServiceFactory;
            _messageServiceLifecycleFactory = messageServiceLifecycleFactory;
            _userSession = userSession;
            _dynamicConfig = dynamicConfig;
            _slotErrorHandler = slotErrorHandler;
            _slotRetrySettings = slotRetrySettings;
            _progressiveJackpotApi = progressiveJackpotApi;
            _responseDataCollector = responseDataCollector;
        }

        /// <summary>
        /// Must be called before SpinAsync or ProcessEventAsync, since _messenger, which
        /// SendMessageAsync uses, is assigned only here.
        /// </summary>
        public void SubscribeOnMessages()
        {
            _messagingService = MessagingService;
            _messagingServiceLifecycle = _messageServiceLifecycleFactory();
            _messenger = _messagingService.Messenger;
            _messagingService.ProcessMessageError += ProcessError;
            _messagingService.Disconnected += ReportDisconnect;
            _messagingServiceLifecycle.ConnectionLost += OnConnectionLost;
            _messagingServiceLifecycle.ConnectionResume += OnConnectionResume;
            _messagingServiceLifecycle.ConnectionRetry += OnConnectionRetry;
            _messagingServiceLifecycle.Logout += OnLogout;
            // Each subscription maps a server command name to its handler; the two room commands
            // share the RoomUserInfo payload type but have separate handlers.
            _subscriptions = new CompositeDisposable(
                _messenger.Subscribe<SlotErrorPayload>(HandleErrorPayload, "ERROR"),
                _messenger.Subscribe<SlotDataPayload>(HandleSlotDataPayload, "GET_MACHINE_RESPONSE"),
                _messenger.Subscribe<SpinResultPayload>(HandleSpinResultPayload,
                    "ROTELLE_PROCESS_EVENT_RESPONSE"),
                _messenger.Subscribe<SpinRetryPayload>(HandleSpinRetryPayload, "ROTELLE_PROCESS_EVENT_RETRY"),
                _messenger.Subscribe<RoomUserListPayload>(HandleRoomUserListPayload,
                    "ROOM_USER_LIST"),
                _messenger.Subscribe<RoomUserInfo>(HandleUserJoinedRoom, "USER_JOINED_ROOM"),
                _messenger.Subscribe<RoomUserInfo>(HandleUserLeftRoom, "USER_LEFT_ROOM"));
            _progressiveJackpotApi.SubscribeOnMessages();
        }

        public void UnsubscribeFromMessages()
        {
            // The lifecycle is null until SubscribeOnMessages runs, while _messagingService may
            // already exist through the lazy property; both are needed before detaching. The
            // jackpot API is unsubscribed in either case.
            if (_messagingService != null && _messagingServiceLifecycle != null)
            {
                _messagingService.ProcessMessageError -= ProcessError;
                _messagingService.Disconnected -= ReportDisconnect;
                _messagingServiceLifecycle.ConnectionLost -= OnConnectionLost;
                _messagingServiceLifecycle.ConnectionResume -= OnConnectionResume;
                _messagingServiceLifecycle.ConnectionRetry -= OnConnectionRetry;
                _messagingServiceLifecycle.Logout -= OnLogout;
                _subscriptions.DisposeIfNotNull();
            }

            _progressiveJackpotApi.UnsubscribeFromMessages();
        }

        private void ProcessError(string msg, Exception ex)
        {
            // Used both for messaging-service errors and by the catch blocks of the payload
            // handlers, so all of them report code 656.
            _slotErrorHandler.HandleError(656, msg, ex);
        }

        private void ReportDisconnect(MessagingDisconnectedEventArgs args)
        {
            _slotErrorHandler.HandleDisconnect(args);
        }

        private void OnConnectionLost()
        {
            _slotErrorHandler.HandleError(617, "Connection Lost.");
        }

        private void HandleErrorPayload(Message<SlotErrorPayload> message)
        {
            // The server's own error code is passed on unchanged.
            _slotErrorHandler.HandleError(message.Payload.error_code, "ERROR message received.");
        }

        /// <summary>
        /// Each validation step reports its own code and returns, so SpinResultReceived fires only
        /// with non-null data; any exception, including a JSON parse failure, is routed to
        /// ProcessError.
        /// </summary>
        private void HandleSpinResultPayload(Message<SpinResultPayload> message)
        {
            try
            {
                if (message.Payload == null)
                {
                    _slotErrorHandler.HandleError(654, "Spin result has no params.");
                    return;
                }

                if (string.IsNullOrEmpty(message.Payload.response_body))
                {
                    _slotErrorHandler.HandleError(655, "Spin result has no response body.");
                    return;
                }

                // Here response_body is a JSON string. A body that parses to null gives a null
                // result, and the exception thrown by result.data ends up in the catch below.
                var result = JsonConvert.DeserializeObject<ResultBody>(message.Payload.response_body);
                if (result.data == null)
                {
                    _slotErrorHandler.HandleError(657,
                        "Process event payload has missing data field. " + message.Payload.response_body);
                    return;
                }

                SpinResultReceived.Invoke(result.data);
            }
            catch (Exception ex)
            {
                ProcessError(ex.Message, ex);
            }
        }

        private void HandleSpinRetryPayload(Message<SpinRetryPayload> message)
        {
            // The payload is forwarded as-is; WrapWithRetryAsync listens for this event to restart
            // an attempt.
            SpinRetryReceived.Invoke(message.Payload);
        }

        /// <summary>
        /// Because the method is async void, the try block is the only place its exceptions are
        /// handled, including those thrown after the await.
        /// </summary>
        private async void HandleSlotDataPayload(Message<SlotDataPayload> message)
        {
            try
            {
                if (message.Payload == null)
                {
                    _slotErrorHandler.HandleError(654, "Slot data has no params.");
                    return;
                }

                // Unlike the spin result, this body is a byte array that is decoded from UTF-8
                // below.
                var responseBody = message.Payload.response_body;
                if (responseBody.IsNullOrEmpty())
                {
                    _slotErrorHandler.HandleError(655, "Slot data has no response body.");
                    return;
                }

                // Raised before decoding and collection, so the timeout in GetSlotDataAsync is met
                // as soon as a body arrives, even if the later steps take time or throw.
                RawSlotDataReceived.Invoke();

                var json = Encoding.UTF8.GetString(responseBody, 0, responseBody.Length);

                var dataBody = JsonConvert.DeserializeObject<SlotDataBody>(json);

                // Collection is awaited first, so SlotDataReceived subscribers only get the model
                // after the collector has finished.
                await _responseDataCollector.CollectAsync(dataBody, ResponseDataCollectorSettings.FeaturesOnly);

                SlotDataReceived.Invoke(dataBody.data);
            }
            catch (Exception ex)
            {
                ProcessError(ex.Message, ex);
            }
        }

        private void HandleRoomUserListPayload(Message<RoomUserListPayload> message)
        {
            _roomUserListReceived.Raise(message.Payload);
        }

        public void SetSlotParams(string dmoVersion)
        {
            _dmoVersion = dmoVersion;
        }

        /// <summary>
        /// Waits in two stages. dataTask subscribes to the parsed event first, bounded only by
        /// stopToken, so the parsed data is not missed. Then the raw-arrival wait runs under both
        /// tokens. The timeout therefore applies only to the raw arrival; the wait for parsed data
        /// that follows ends only when the data arrives or stopToken fires.
        /// </summary>
        public async Task<OperationResult<SlotDataModel>> GetSlotDataAsync(CancellationToken timeoutToken,
            CancellationToken stopToken)
        {
            var dataTask = TaskUtils.OperationResultFromEvent<SlotDataModel>(a => { SlotDataReceived += a; },
                a => { SlotDataReceived -= a; }, stopToken);

            var sourceToken = CancellationTokenSource.CreateLinkedTokenSource(timeoutToken, stopToken);
            var result = await TaskUtils.OperationResultFromEvent(a => { RawSlotDataReceived += a; },
                a => { RawSlotDataReceived -= a; }, sourceToken.Token);
            // If both tokens are cancelled, the call is treated as a stop and no error is
            // reported.
            if (timeoutToken.IsCancellationRequested && !stopToken.IsCancellationRequested)
            {
                _slotErrorHandler.HandleError(653, "No response from server - slot data getting timed out.");
                return new OperationResult<SlotDataModel>();
            }

            if (stopToken.IsCancellationRequested || result.IsCancelled)
            {
                return new OperationResult<SlotDataModel>();
            }

            var dataResult = await dataTask;
            // A stop that happens during the second stage discards any data. A default-constructed
            // result means no data.
            return stopToken.IsCancellationRequested
                ? new OperationResult<SlotDataModel>()
                : dataResult.IsCompleted
                    ? new OperationResult<SlotDataModel>(dataResult.Result)
                    : new OperationResult<SlotDataModel>();
        }

        public Task<OperationResult<SpinResultDataModel>> SpinAsync(SpinRequest request, CancellationToken token)
        {
            // When retry is enabled, each new attempt calls SpinInternalAsync again, so
            // ROTELLE_SPIN is sent again.
            return WrapIfRetryEnabledAsync(t => SpinInternalAsync(request, t), nameof(SpinAsync), token);
        }

        private async Task<OperationResult<SpinResultDataModel>> SpinInternalAsync(SpinRequest request,
            CancellationToken token)
        {
            if (!MessagingService.IsConnected)
            {
                _slotErrorHandler.HandleError(652, "Messaging service is disconnected.");
                return new OperationResult<SpinResultDataModel>();
            }

            // The request's CityId is sent as machineId.
            var packet = new JObject
            {
                ["machineId"] = request.CityId,
                ["dmoVersion"] = _dmoVersion,
                ["tier"] = request.Tier,
                ["lines"] = request.Lines,
                ["bet"] = request.Bet,
                ["betIntervalId"] = request.BetIntervalId
            };
            // Read from config on every spin; with 5000, the spin token cancels five seconds after
            // this point. It is linked with the caller's token.
            var timeout = _dynamicConfig.Get<int>("slots:spin_timeout_ms");
            var timeoutTokenSource = new CancellationTokenSource(TimeSpan.FromMilliseconds(timeout));
            var sourceToken = CancellationTokenSource.CreateLinkedTokenSource(timeoutTokenSource.Token, token);

            Log.Info("Sending spin message...");
            // The wait starts before the send so that a fast reply is not missed. The wait has its
            // own event timeout: if the spin timeout fires first, the wait returns silently and
            // code 652 is reported below; if the event timeout fires first, the wait reports 653
            // and this method logs "Spin canceled."
            var resultTask = WaitForEventResultInternalAsync(sourceToken.Token);
            await SendMessageAsync("ROTELLE_SPIN", packet);

            var result = await resultTask;
            // The timeout is checked before the result, so once the spin timeout has fired, the
            // call counts as timed out.
            if (timeoutTokenSource.IsCancellationRequested)
            {
                Log.Info("Spin timed out.");
                _slotErrorHandler.HandleError(652, "No response from server - spin timed out.");
                return new OperationResult<SpinResultDataModel>();
            }

            if (result.IsCompleted && result.Result != null)
            {
                Log.Info("Spin completed.");
                return new OperationResult<SpinResultDataModel>(result.Result);
            }

            Log.Info("Spin canceled.");
            return new OperationResult<SpinResultDataModel>();
        }

        /// <summary>
        /// Only sends the command and does not wait for a reply; the reply arrives as
        /// ROTELLE_PROCESS_EVENT_RESPONSE, and WaitForEventResultAsync receives it through
        /// SpinResultReceived.
        /// </summary>
        public async Task<IOperationResult> ProcessEventAsync(ProcessEventRequest request)
        {
            if (!MessagingService.IsConnected)
            {
                _slotErrorHandler.HandleError(653, "Messaging service is disconnected.");
                return OperationResult.Cancelled;
            }

            var packet = new JObject
            {
                ["moduleId"] = request.ModuleId,
                ["dmoVersion"] = _dmoVersion
            };

            // args is added only when both the wrapper and its value are non-null;
            // JToken.FromObject converts the value into JSON.
            if (request.Args != null && request.Args.Value != null)
            {
                packet["args"] = JToken.FromObject(request.Args.Value);
            }

            await SendMessageAsync("ROTELLE_PROCESS_EVENT", packet);
            return OperationResult.Completed;
        }

        public Task<OperationResult<SpinResultDataModel>> WaitForEventResultAsync(CancellationToken token)
        {
            return WrapIfRetryEnabledAsync(WaitForEventResultInternalAsync, nameof(WaitForEventResultAsync), token);
        }

        private async Task<OperationResult<SpinResultDataModel>> WaitForEventResultInternalAsync(
            CancellationToken token)
        {
            // The timeout is read from config on every call and linked with the caller's token, so
            // whichever fires first ends the wait.
            var timeout = _dynamicConfig.Get<int>("slots:event_timeout_ms");
            var timeoutTokenSource = new CancellationTokenSource(TimeSpan.FromMilliseconds(timeout));
            var sourceToken = CancellationTokenSource.CreateLinkedTokenSource(timeoutTokenSource.Token, token);

            var result =
                await TaskUtils.OperationResultFromEvent<SpinResultDataModel>(a => { SpinResultReceived += a; },
                    a => { SpinResultReceived -= a; }, sourceToken.Token);
            // A cancelled caller token gives an empty result with no error, even if the timeout
            // also fired; the 653 report is made only for this method's own timeout.
            if (!token.IsCancellationRequested)
            {
                if (timeoutTokenSource.IsCancellationRequested)
                {
                    _slotErrorHandler.HandleError(653,
                        "No response from server - event processing timed out.");
                    return new OperationResult<SpinResultDataModel>();
                }

                if (result.IsCompleted && result.Result != null)
                {
                    return new OperationResult<SpinResultDataModel>(result.Result);
                }
            }

            return new OperationResult<SpinResultDataModel>();
        }

        /// <summary>
        /// Has no timeout of its own and ends only with an event or the token. Clearing afterwards
        /// means the next call waits for a newly raised list. It returns an empty array when
        /// cancelled or when the list is missing.
        /// </summary>
        public async Task<RoomUserInfo[]> WaitForUsersAsync(CancellationToken token)
        {
            var result = await TaskUtils.OperationResultFromEvent<RoomUserListPayload>(a =>
                {
                    _roomUserListReceived.SubscribeWithReplay(a);
                }, a => { _roomUserListReceived.Unsubscribe(a); },
                token);
            _roomUserListReceived.Clear();
            return result.IsCompleted && result.Result != null && result.Result.user_list != null
                ? result.Result.user_list
                : new RoomUserInfo[] { };
        }

        public void Disconnect()
        {
            // DisconnectAsync is not awaited, and the lazy property creates the service if it does
            // not exist yet.
            MessagingService.DisconnectAsync();
        }

        /// <summary>
        /// Every command sends the serialized packet as a string in the params field of the same
        /// request type.
        /// </summary>
        private Task SendMessageAsync(string command, JObject packet)
        {
            Log.Info($"Sending message {command}...");
            var serializeObject = JsonConvert.SerializeObject(packet);
            return _messenger.SendAsync(command,
                new SlotProcessEventRequest {@params = serializeObject});
        }

        private void OnLogout()
        {
            _slotErrorHandler.HandleLogout();
        }

        private void OnConnectionRetry()
        {
            _slotErrorHandler.HandleRetry();
        }

        private void OnConnectionResume()
        {
            _slotErrorHandler.HandleResume();
        }

        /// <summary>
        /// Only disconnects a connected service, and the service and lifecycle fields are cleared
        /// only in that branch.
        /// </summary>
        public void Dispose()
        {
            _roomUserListReceived.Dispose();
            if (_messagingService != null && _messagingService.IsConnected)
            {
                _messagingService.DisconnectAsync();
                _messagingService = null;
                _messagingServiceLifecycle = null;
            }
        }

        private void HandleUserLeftRoom(Message<RoomUserInfo> message)
        {
            // The user_id from the payload is removed from the session's player ids.
            _userSession.RemovePlayerId(message.Payload.user_id);
        }

        private void HandleUserJoinedRoom(Message<RoomUserInfo> message)
        {
            // The user_id from the payload is added to the session's player ids.
            _userSession.AddPlayerId(message.Payload.user_id);
        }

        private Task<OperationResult<TResult>> WrapIfRetryEnabledAsync<TResult>(
            Func<CancellationToken, Task<OperationResult<TResult>>> taskFunc, string tag, CancellationToken token)
        {
            // With retry disabled, the task runs once with the caller's token.
            if (!_slotRetrySettings.IsRetryEnabled)
            {
                return taskFunc(token);
            }

            return WrapWithRetryAsync(taskFunc, tag, token);
        }

        /// <summary>
        /// Each loop runs one attempt against a retry listener. A retry message cancels the
        /// attempt, uses up one attempt, waits the interval, and loops while the count is at least
        /// zero. With RetryAttemptsCount 2, the count goes 2→1→0→−1, so taskFunc runs three times
        /// before an empty result is returned. A completed attempt is returned; a non-completed
        /// attempt ends the loop.
        /// </summary>
        private async Task<OperationResult<TResult>> WrapWithRetryAsync<TResult>(
            Func<CancellationToken, Task<OperationResult<TResult>>> taskFunc, string tag, CancellationToken token)
        {
            var retryInterval = _slotRetrySettings.RetryIntervalMs;
            var retryAttempts = _slotRetrySettings.RetryAttemptsCount;
            do
            {
                // The per-attempt source is linked to the caller's token, so cancelling one
                // attempt leaves the caller's token and later attempts untouched.
                var linkedSource = CancellationTokenSource.CreateLinkedTokenSource(token);
                // The retry listener uses the caller's token, not the attempt's, so it is
                // cancelled only when the caller cancels.
                var retryTask = TaskUtils.OperationResultFromEvent<SpinRetryPayload>(a => { SpinRetryReceived += a; },
                    a => { SpinRetryReceived -= a; }, token);
                var eventTask = taskFunc(linkedSource.Token);
                eventTask.AvoidUnobserved();
                retryTask.AvoidUnobserved();

                Log.Info($"Executing event task {tag} with retry support...");
#pragma warning disable 4014
                await Task.WhenAny(eventTask, retryTask);
#pragma warning restore 4014
                // If both tasks have finished when WhenAny returns, the retry branch is the one
                // taken.
                if (retryTask.IsCompleted)
                {
                    // Cancels the token handed to the current attempt before the next attempt
                    // starts.
                    linkedSource.Cancel();
                    // A cancelled listener means the caller's token was cancelled, so the loop
                    // stops and returns an empty result.
                    if ((await retryTask).IsCancelled)
                    {
                        break;
                    }

                    retryAttempts--;
                    Log.Error($"Retry message received on {tag}, waiting {retryInterval} ms...");
                    try
                    {
                        // The wait between attempts also ends when the caller cancels.
                        await Task.Delay(retryInterval, token);
                    }
                    catch (OperationCanceledException)
                    {
                        Log.Error("Retry wait canceled.");
                        break;
                    }

                    Log.Error($"{retryAttempts} retry attempts remaining.");
                }
                else if (eventTask.IsCompleted)
                {
                    // This result is only returned when it completed; cancelled or timed-out
                    // attempts fall through to the empty result.
                    var eventTaskOperationResult = await eventTask;
                    if (!eventTaskOperationResult.IsCompleted)
                    {
                        break;
                    }

                    return eventTaskOperationResult;
                }
            } while (retryAttempts >= 0);

            return new OperationResult<TResult>();
        }
    }
}
