/*
 * Loads a slot city before the machine is shown, reporting progress to a preloader view and ending
 * through Complete with a done, failed, reconnect or cancelled result. OnStart runs the whole
 * sequence: look up room settings (which may ask for a reconnect to another city), connect to the
 * room, request slot data under a config-driven timeout while room users are awaited in parallel,
 * convert and store the model, process pending event actions, then build the framework components
 * into the city's slot data. Progress goes 0, 0.2, 0.3, 0.5, then the components share the rest up
 * to 1. Cancelling from the view or through the navigation stack completes with a cancelled
 * result, and after most awaits the code returns quietly once the controller is no longer alive.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Messaging;
using BB.MonosyneExt;
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Controllers.Parameters;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Converters.Jackpots;
using BB.Slots.Common.Networking.Converters.Machine;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Networking.Payloads;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Views;
using BB.Slots.Features.FreeSpinsForever.Common.Model;
using BB.Utils;
using Core;
using Core.Utils;
using DynamicConfig;
using Monosyne;
using Monosyne.Components;
using Monosyne.Threading;
using XLog;

namespace BB.Slots.Common.Controllers
{
    internal class SlotPreloaderController : ControllerWithResultBase<SlotPreloaderController.SlotPreloaderResultBase>
    {
        /// <summary>
        /// Tag given to the ActionCancellable that is registered on the navigation stack while the
        /// preloader is running.
        /// </summary>
        private const string NavigationTag = "Preloader";
        /// <summary>
        /// Upper bound for waiting on the room user list; it is linked with StopToken in
        /// WaitForUsersAsync.
        /// </summary>
        private const int WaitForUsersTimeoutSeconds = 5;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SlotPreloaderController));

        private readonly SlotPreloaderControllerParams _parameters;
        private readonly ISlotUserSession _slotSession;
        /// <summary>
        /// Run in array order by InitializeComponentsAsync; each factory gets an equal share of the
        /// progress left after pending actions.
        /// </summary>
        private readonly Func<FrameworkSlotComponentBase>[] _frameworkComponentFactories;
        private readonly ISlotServiceApi _slotServiceApi;
        private readonly IProgressiveJackpotApi _progressiveJackpotApi;
        private readonly ISlotViewsFactory _slotSceneFactory;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly NavigationStack _navigationStack;
        private readonly IErrorHandler _errorHandler;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly ISlotFactory _slotFactory;
        private readonly ISlotRoomConnectionService _slotRoomConnectionService;
        /// <summary>
        /// Registered on the navigation stack in OnStart and unregistered in OnStop; its callback
        /// is OnCanceled.
        /// </summary>
        private readonly ICancallable _cancellationHandler;
        /// <summary>
        /// Built once in the constructor from the city id the session holds at that moment, so that
        /// id must be set before this controller is created.
        /// </summary>
        private readonly ICityFacade _cityFacade;

        /// <summary>
        /// Progress between 0 and 1, pushed to the view by ReportProgressAsync.
        /// </summary>
        private float _currentProgress;

        private ISlotPreloaderView _preloaderView;

        public SlotPreloaderController(
            SlotPreloaderControllerParams parameters,
            ISlotViewsFactory slotSceneFactory,
            ISlotServiceApi slotServiceApi,
            IProgressiveJackpotApi progressiveJackpotApi,
            ISlotDataModelsHolder dataModelsHolder,
            ISlotUserSession slotSession,
            NavigationStack navigationStack,
            IErrorHandler errorHandler,
            IDynamicConfig dynamicConfig,
            ISlotFactory slotFactory,
            Func<FrameworkSlotComponentBase>[] frameworkComponentFactories,
            ISlotRoomConnectionService slotRoomConnectionService,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            GameSession gameSession)
        {
            _parameters = parameters;
            _slotSceneFactory = slotSceneFactory;
            _slotServiceApi = slotServiceApi;
            _progressiveJackpotApi = progressiveJackpotApi;
            _dataModelsHolder = dataModelsHolder;
            _slotSession = slotSession;
            _frameworkComponentFactories = frameworkComponentFactories;
            _navigationStack = navigationStack;
            _errorHandler = errorHandler;
            _dynamicConfig = dynamicConfig;
            _slotFactory = slotFactory;
            _slotRoomConnectionService = slotRoomConnectionService;
            _cityFacade = cityFacadeFactory(_slotSession.CityId, gameSession);
            // A back action on the navigation stack runs OnCanceled, which cancels loading.
            _cancellationHandler = new ActionCancellable(OnCanceled, NavigationTag);
        }

        protected override void OnInitialize()
        {
            _preloaderView = _slotSceneFactory.CreateAndInitialize<ISlotPreloaderView>();

            // The view's cancel request completes the controller with a cancelled result;
            // unsubscribed in OnDispose.
            _preloaderView.CancelLoading += CancelLoading;
        }

        /// <summary>
        /// Async void, so the caller cannot await it; the outcome is reported only through
        /// Complete. Steps run strictly in order, and each failure path completes with a result and
        /// returns.
        /// </summary>
        protected override async void OnStart()
        {
            Canvas.AddChild(_preloaderView.Content);
            _navigationStack.Register(_cancellationHandler);

            // Resets progress to 0 and lets the view draw it before any network work starts.
            _currentProgress = 0f;
            await ReportProgressAsync();

            RoomConnectionSettingsResult roomSettingsResult = await _slotRoomConnectionService
                .GetRoomConnectionSettingsAsync(
                    _parameters.JoinSource,
                    _parameters.JoinUserId, 
                    ViewContext, 
                    StopToken);

            // Checked before IsSuccessful, so a reconnect request ends loading with the new city
            // id, old city id and friend id, whatever the success flag holds.
            if (roomSettingsResult.NeedReconnect)
            {
                Complete(new SlotPreloaderReconnectResult(
                    roomSettingsResult.ReconnectData.NewCityId,
                    roomSettingsResult.ReconnectData.OldCityId,
                    roomSettingsResult.ReconnectData.FriendId,
                    this));
                return;
            }

            if (!roomSettingsResult.IsSuccessful)
            {
                Complete(new SlotPreloaderFailedResult(this));
                return;
            }

            // Bubbled only after settings succeed and before the connection attempt.
            DispatchBubblingEvent(CitySelectedEvent.Default);

            RoomConnectionResult connectResult = await _slotRoomConnectionService.ConnectAsync(ViewContext, StopToken);

            if (!connectResult.IsSuccessful)
            {
                Complete(new SlotPreloaderFailedResult(this));
                return;
            }

            // The room name from the connection is bubbled before slot data is requested.
            DispatchBubblingEvent(new SlotRoomSelectedEvent(connectResult.RoomInfo.RoomName));
            
            // The timeout comes from the "slots:machine_timeout_ms" config value in milliseconds
            // and cancels only the slot data request.
            var machineTimeoutCancelTokenSource = new CancellationTokenSource(
                _dynamicConfig.Get<int>("slots:machine_timeout_ms"));

            // Started here but awaited later, so the request overlaps the progress update and the
            // start of the user wait.
            var slotDataTask = _slotServiceApi.GetSlotDataAsync(
                machineTimeoutCancelTokenSource.Token,
                StopToken);

            // Progress 0 to 0.2.
            _currentProgress += 0.2f;
            await ReportProgressAsync();

            // Runs alongside the model processing, pending actions and component setup, and is
            // awaited only at the very end with its own 5-second limit.
            var usersTask = WaitForUsersAsync();

            Log.Info("Waiting for machine model...");
            var slotDataResult = await slotDataTask;

            // On a cancelled or timed-out request, or a dead controller, the method returns
            // without calling Complete.
            if (!IsControllerAlive || slotDataResult.IsCancelled)
            {
                return;
            }

            Log.Info("Machine model received.");

            var slotCityModel = SlotCityModelConverter.ToModel(slotDataResult.Result);

            // A valid model is copied into the session and the data holders before any pending
            // actions are processed.
            if (slotCityModel.IsValid)
            {
                Log.Info("Machine model is valid.");
                _slotSession.IsHighRoller = slotCityModel.Machine.Info.IsHighRoller;
                // Uses the player's free spins forever model when one is present, and
                // FreeSpinsForeverModel.NotAvailable otherwise.
                _slotSession.SetFreeSpinsForever(slotCityModel.PlayerState.HasFreeSpinsForever
                    ? slotCityModel.PlayerState.FreeSpinsForever
                    : FreeSpinsForeverModel.NotAvailable);
                _dataModelsHolder.SetNewSlotData(slotCityModel);
                _slotServiceApi.SetSlotParams(slotCityModel.Machine.Info.Version);
                // Each earned collection item's key and value are passed to the city's tiers info.
                slotCityModel.PlayerState.EarnedCollectionItems.ForEach(item =>
                {
                    _cityFacade.TiersInfo.ActualizeCollectionItem(item.Key, item.Value);
                });

                // For machines with a progressive jackpot plugin, loading waits for the first
                // UpdateReceived event; the helper subscribes the handler and removes it again.
                if (slotCityModel.Machine.ContainsPlugin<ProgressiveJackpotPluginModel>())
                {
                    Log.Info("Machine has jackpots, waiting for update...");
                    var jackpotUpdateResult =
                        await TaskUtils.OperationResultFromEvent<ProgressiveJackpotUpdateDataModel>(
                            handler => _progressiveJackpotApi.UpdateReceived += handler,
                            handler => _progressiveJackpotApi.UpdateReceived -= handler,
                            StopToken);

                    // If the wait did not complete, the jackpot update is skipped and loading
                    // still goes on.
                    if (jackpotUpdateResult.IsCompleted)
                    {
                        _dataModelsHolder.SetProgressiveJackpotUpdate(ProgressiveJackpotUpdateConverter
                            .ToModel(jackpotUpdateResult.Result));
                    }
                }
            }
            else
            {
                // Error code 657 marks an invalid model; the popup is awaited before the failed
                // result is set.
                await _errorHandler.HandleWithErrorPopupAsync(
                    new ReportableError(657, "Machine model is invalid."),
                    ViewContext,
                    StopToken);
                Complete(new SlotPreloaderFailedResult(this));
                return;
            }

            // Progress 0.3 after the model step, then 0.5 after pending actions.
            _currentProgress += 0.1f;
            await ReportProgressAsync();

            //pending actions
            OperationResult<Monosyne.Unit> processResult = await ProcessPendingActionsAsync(_dataModelsHolder.SlotDataModel);

            if (!IsControllerAlive)
            {
                return;
            }

            // A cancelled pending-action step ends loading with a failed result.
            if (processResult.IsCancelled)
            {
                Complete(new SlotPreloaderFailedResult(this));
                return;
            }

            _currentProgress += 0.2f;
            await ReportProgressAsync();

            // init components
            Log.Info("Initializing components...");
            // Builds the components that SlotMachineController later adopts; they share the
            // progress left between 0.5 and 1.
            IOperationResult result = await InitializeComponentsAsync();

            if (!IsControllerAlive || result.IsCancelled)
            {
                return;
            }

            Log.Info("Waiting for users count...");
            // The user list is awaited last, so its wait of up to 5 seconds only adds time beyond
            // what the earlier steps already took.
            await usersTask;

            if (!IsControllerAlive)
            {
                return;
            }

            _currentProgress = 1f;
            await ReportProgressAsync();

            // Done result carries the room info from the successful connection.
            Complete(new SlotPreloaderDoneResult(connectResult.RoomInfo, this));
        }

        /// <summary>
        /// Waits at most WaitForUsersTimeoutSeconds or until StopToken fires, whichever comes
        /// first, then adds each returned user's id to the session.
        /// </summary>
        private async Task WaitForUsersAsync()
        {
            var usersTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(WaitForUsersTimeoutSeconds));
            var usersInfo = await _slotServiceApi.WaitForUsersAsync(
                CancellationTokenSource.CreateLinkedTokenSource(usersTokenSource.Token, StopToken).Token);

            foreach (RoomUserInfo user in usersInfo)
            {
                _slotSession.AddPlayerId(user.user_id);
            }
        }

        /// <summary>
        /// Returns Cancelled as soon as the controller is gone, before the loop or after any
        /// component; otherwise Completed once every factory has run.
        /// </summary>
        private async Task<IOperationResult> InitializeComponentsAsync()
        {
            if (!IsControllerAlive)
            {
                return OperationResult.Cancelled;
            }

            // Slot data of the session's city, which keeps the built components for
            // SlotMachineController.
            ISlotData slotData = _slotFactory.GetSlotData(_slotSession.CityId);

            // Splits the remaining progress evenly: from 0.5 with 4 factories, step = 0.5 / 4 =
            // 0.125, giving 0.625, 0.75, 0.875 and 1.0. With no factories the step is infinite but
            // the loop never runs.
            float step = (1f - _currentProgress) / _frameworkComponentFactories.Length;

            foreach (Func<FrameworkSlotComponentBase> factory in _frameworkComponentFactories)
            {
                // Each component is created, initialized, and only then added to the slot data.
                FrameworkSlotComponentBase frameworkSlotComponent = factory();
                frameworkSlotComponent.Initialize();
                slotData.AddBuiltFrameworkComponent(frameworkSlotComponent);

                _currentProgress += step;
                await ReportProgressAsync();

                // Checked after each frame wait, so the remaining factories are not run once the
                // controller has stopped.
                if (!IsControllerAlive)
                {
                    return OperationResult.Cancelled;
                }
            }

            return OperationResult.Completed;
        }

        /// <summary>
        /// Pushes the current progress to the view and yields until the next frame action pass, so
        /// the value can be drawn before more loading work; does nothing once the controller is not
        /// alive.
        /// </summary>
        private async Task ReportProgressAsync()
        {
            if (!IsControllerAlive)
            {
                return;
            }

            _preloaderView.Report(_currentProgress);
            await Canvas.Game.NextFrameActionPass;
        }

        protected override void OnStop()
        {
            // Removed with ComponentRemoveMode.Immediate.
            Canvas.RemoveChild(_preloaderView.Content, ComponentRemoveMode.Immediate);
            _navigationStack.Unregister(_cancellationHandler);
        }

        protected override void OnDispose()
        {
            // Unsubscribes first, then disposes the view only if it exists.
            _preloaderView.CancelLoading -= CancelLoading;
            _preloaderView.DisposeIfNotNull();
        }

        /// <summary>
        /// Every early exit returns a parameterless OperationResult; Unit.Nothing marks success,
        /// including the case with no pending actions.
        /// </summary>
        private async Task<OperationResult<Monosyne.Unit>> ProcessPendingActionsAsync(SlotCityModel model)
        {
            if (!IsControllerAlive)
            {
                return new OperationResult<Monosyne.Unit>();
            }

            if (model.Actions.HasPendingEventActions)
            {
                Log.Info("Processing pending actions...");

                // The wait for the event result starts before any request is sent, so a result
                // that arrives while the loop is still running is awaited too.
                var processTask = _slotServiceApi.WaitForEventResultAsync(StopToken);
                // One ProcessEventAsync call per pending action, sent one after another with
                // ModuleId set to the action's PendingEventId.
                foreach (ActionModel action in model.Actions.PendingEventActions)
                {
                    if (!IsControllerAlive)
                    {
                        return new OperationResult<Monosyne.Unit>();
                    }

                    var processResult = await _slotServiceApi.ProcessEventAsync(
                        new ProcessEventRequest()
                        {
                            ModuleId = action.PendingEventId,
                        });

                    if (processResult.IsCancelled)
                    {
                        return new OperationResult<Monosyne.Unit>();
                    }
                }

                Log.Info("Waiting for pending actions result...");

                // A single result is awaited for all the sent actions together.
                OperationResult<SpinResultDataModel> pendingResult = await processTask;

                if (!IsControllerAlive || pendingResult.IsCancelled)
                {
                    return new OperationResult<Monosyne.Unit>();
                }

                Log.Info("Pending actions result received.");

                SpinResultModel spinResultModel =
                    SpinResultConverter.ToModel(pendingResult.Result);

                // A valid result is stored as the new spin result for the machine to use.
                if (spinResultModel.IsValid)
                {
                    Log.Info("Pending actions result valid.");
                    _dataModelsHolder.SetNewSpinResult(spinResultModel);
                    return new OperationResult<Monosyne.Unit>(Monosyne.Unit.Nothing);
                }
                else
                {
                    // Shows the popup with code 657 and completes with a failed result before
                    // returning.
                    await ShowErrorPopupAndExitAsync(657,
                        "Pending actions result invalid.");
                    return new OperationResult<Monosyne.Unit>();
                }
            }

            return new OperationResult<Monosyne.Unit>(Monosyne.Unit.Nothing);
        }

        /// <summary>
        /// Navigation-stack callback: cancels loading and returns CancelResult.CancelNavigation.
        /// </summary>
        private CancelResult OnCanceled()
        {
            CancelLoading();
            return CancelResult.CancelNavigation;
        }

        /// <summary>
        /// Shared by the view's CancelLoading event and OnCanceled.
        /// </summary>
        private void CancelLoading()
        {
            Complete(new SlotPreloaderCancelledResult(this));
        }
        
        /// <summary>
        /// Awaits the error popup for the given code and message, then completes with a failed
        /// result.
        /// </summary>
        private async Task ShowErrorPopupAndExitAsync(int errorCode, string message)
        {
            await _errorHandler.HandleWithErrorPopupAsync(
                new ReportableError(errorCode, message),
                ViewContext,
                StopToken);

            Complete(new SlotPreloaderFailedResult(this));
        }

        /// <summary>
        /// Result when loading is cancelled from the view or through the navigation stack.
        /// </summary>
        public class SlotPreloaderCancelledResult : SlotPreloaderResultBase
        {
            public SlotPreloaderCancelledResult(ControllerBase controller)
                : base(controller)
            {
            }
        }

        /// <summary>
        /// Result for failed room settings, a failed connection, an invalid model or failed pending
        /// actions.
        /// </summary>
        public class SlotPreloaderFailedResult : SlotPreloaderResultBase
        {
            public SlotPreloaderFailedResult(ControllerBase controller)
                : base(controller)
            {
            }
        }

        /// <summary>
        /// Result when the room settings ask for a reconnect; carries the new city id, the old city
        /// id and the friend id.
        /// </summary>
        public class SlotPreloaderReconnectResult : SlotPreloaderResultBase
        {
            public int NewCityId;
            public int OldCityId;
            public string FriendId;

            public SlotPreloaderReconnectResult(int newCityId, int oldCityId, string friendId,
                ControllerBase controller) : base(controller)
            {
                NewCityId = newCityId;
                OldCityId = oldCityId;
                FriendId = friendId;
            }
        }

        /// <summary>
        /// Result after every loading step succeeded; carries the connected room's info.
        /// </summary>
        public class SlotPreloaderDoneResult : SlotPreloaderResultBase
        {
            public readonly RoomInfo RoomInfo;

            public SlotPreloaderDoneResult(RoomInfo roomInfo, ControllerBase controller) : base(controller)
            {
                RoomInfo = roomInfo;
            }
        }

        /// <summary>
        /// Common type of every preloader outcome; the protected constructor allows only derived
        /// result types.
        /// </summary>
        public class SlotPreloaderResultBase : ControllerResultBase
        {
            protected SlotPreloaderResultBase(ControllerBase controller)
                : base(controller)
            {
            }
        }
    }
}
