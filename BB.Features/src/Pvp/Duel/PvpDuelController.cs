/*
 * Runs one PvP duel screen as a controller that completes with a PvpDuelResult. OnStart shows a
 * spinner while it creates the duel view and loads a child modules controller. It then builds the
 * flow context and state machine, subscribes to duel bus messages and drives the machine into
 * Starting. Start, finish, forfeit, timeout and force-quit messages then move the machine onward
 * or show popups, and each ending path calls Complete with success or a failure carrying a
 * ReportableError. The forfeit popup task source and the confirmation token source are shared
 * between handlers, so a finish waits for an open opponent-forfeited popup and closes the user's
 * own confirmation popup.
 */
using BB.Controllers;
using BB.StateMachine;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.EventBus;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Controllers;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Factories;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Factories;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Matching.Events;
using BB.Features.Pvp.Duel.Views;
using BB.Features.Pvp.Duel.Views.Popups;
using BB.Features.Pvp.Logging;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;

namespace BB.Features.Pvp.Duel
{
    internal class PvpDuelController : ControllerWithResultBase<PvpDuelResult>
    {
        /// <summary>
        /// Value of PvpDuelFinishDto.roundFinishType that makes OnDuelFinished mark the opponent as
        /// disconnected and show the disconnection popup before the finishing flow.
        /// </summary>
        private const string DisconnectionFinishType = "DISCONNECTION";

        private readonly Parameters _parameters;
        private readonly IPvpPathResolver _pathResolver;
        private readonly PvpUserInputBlockingManager _userInputBlockingManager;
        private readonly IPvpDuelEventLogger _duelEventLogger;
        private readonly IPvpDuelEventBus _duelEventBus;
        /// <summary>
        /// Called once OnStart has the flow context; the token passed in is the controller's
        /// StopToken.
        /// </summary>
        private readonly Func<PvpDuelFlowContext, CancellationToken, IPvpDuelStateMachine> _stateMachineFactory;
        /// <summary>
        /// Called on each duel start message, so OnDuelStarted gets a fresh processor, which
        /// OnDuelFinished later reuses.
        /// </summary>
        private readonly Func<IPvpDuelConfigProcessor> _configProcessorFactory;
        private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactoryFunc;
        private readonly IPvpViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPvpDuelViewsFactory _duelViewsFactory;
        private readonly IPvpDataContext _dataContext;
        private readonly IOverlayFactory _overlayFactory;
        private readonly PvpEventAggregator _eventAggregator;

        /// <summary>
        /// Set only after CreateAndAddDuelViewAsync succeeds; OnStop checks it for null before
        /// unhooking handlers and removing it from the canvas.
        /// </summary>
        private IPvpDuelView _duelView;
        /// <summary>
        /// Stays null if OnStart stops before building the flow, which is why OnStop guards it.
        /// </summary>
        private IPvpDuelStateMachine _stateMachine;
        private PvpDuelFlowContext _context;
        /// <summary>
        /// Assigned by OnDuelStarted and used by OnDuelFinished to process the finish message.
        /// </summary>
        private IPvpDuelConfigProcessor _configProcessor;

        /// <summary>
        /// Linked to StopToken while the ways-to-win popup is shown; OnDuelFinished cancels it to
        /// close that popup, and it is set to null after the popup ends.
        /// </summary>
        private CancellationTokenSource _waysToWinCts;
        private IDisposable[] _subscriptions;
        /// <summary>
        /// Created when the opponent forfeits and completed once the opponent-forfeited popup
        /// returns; OnDuelFinished awaits it so the finish flow does not start under that popup.
        /// </summary>
        private TaskCompletionSource<object> _forfeitPopupTcs;
        /// <summary>
        /// Passed to the forfeit confirmation popup; cancelling it on opponent forfeit or duel
        /// finish closes an open confirmation popup, and stopping the controller cancels it through
        /// the link.
        /// </summary>
        private CancellationTokenSource _forfeitConfirmationTokenSource;

        public PvpDuelController(
            Parameters parameters,
            IPvpPathResolver pathResolver,
            PvpUserInputBlockingManager userInputBlockingManager,
            IPvpDuelEventLogger duelEventLogger,
            IPvpDuelEventBus duelEventBus,
            Func<PvpDuelFlowContext, CancellationToken, IPvpDuelStateMachine> stateMachineFactory,
            Func<IPvpDuelConfigProcessor> configProcessorFactory,
            Func<PvpShowingBehaviorFactory> showingBehaviorFactoryFunc,
            IOverlayFactory overlayFactory,
            IPvpViewsFactory viewsFactory,
            IShowPopupCommand showPopupCommand,
            ICreateControllerCommand createControllerCommand,
            IPvpDataContext dataContext,
            IPvpDuelViewsFactory duelViewsFactory,
            PvpEventAggregator eventAggregator
        )
        {
            _parameters = parameters;
            _pathResolver = pathResolver;
            _userInputBlockingManager = userInputBlockingManager;
            _duelEventLogger = duelEventLogger;
            _duelEventBus = duelEventBus;
            _stateMachineFactory = stateMachineFactory;
            _configProcessorFactory = configProcessorFactory;
            _showingBehaviorFactoryFunc = showingBehaviorFactoryFunc;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _dataContext = dataContext;
            _duelViewsFactory = duelViewsFactory;
            _eventAggregator = eventAggregator;
            _overlayFactory = overlayFactory;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Nothing is set up here; all setup happens in OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void because the base class does not await start, so each await is followed by an
        /// IsControllerDead check before the code touches state that stopping may have released.
        /// </summary>
        protected override async void OnStart()
        {
            // The spinner covers both view creation and module loading, and disposing it at the
            // end of the using block hides it on the early return too.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                // Stops if view creation failed, in which case CreateAndAddDuelViewAsync already
                // completed or cancelled the controller, or if the controller died meanwhile.
                if (!await CreateAndAddDuelViewAsync() || IsControllerDead)
                {
                    return;
                }

                await LoadModulesAsync();
            }

            // If the controller died during module loading, it is cancelled and the duel flow is
            // never built.
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            _duelEventLogger.Initialize();
            // The context bundles this controller, the duel view and the minigame view from
            // Parameters for the flow steps.
            _context = new PvpDuelFlowContext(this, _duelView, _parameters.MinigameView);
            _stateMachine = _stateMachineFactory(_context, StopToken);
            // A rejected transition completes the controller as failed through
            // OnInvalidTransition.
            _stateMachine.InvalidTransitionRequested += OnInvalidTransition;

            _forfeitConfirmationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            // Subscriptions are made only after the state machine exists because the handlers
            // drive it; OnStop disposes them together.
            _subscriptions = new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpOpponentForfeitedDto>(OnUserForfeited),
                _duelEventBus.SubscribeCallback<PvpDuelStartDto>(OnDuelStarted),
                _duelEventBus.SubscribeCallback<PvpDuelFinishDto>(OnDuelFinished),
                _duelEventBus.SubscribeCallback<PvpMatchingTimeoutDto>(OnMatchingTimeout),
                _duelEventBus.SubscribeCallback<PvpMatchingForceQuitEvent>(OnMatchingForceQuit),
            };

            // Announces loading and marks matching as in progress; the await returns once the
            // Starting flow has run.
            _duelEventBus.Raise(PvpDuelLoadingEvent.Default);
            _dataContext.Event.CurrentDuel.UpdateMatchingStatus(PvpDuelMatchingStatus.InProgress);
            await _stateMachine.ToStateAsync(PvpDuelState.Starting);

            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            // Raised only if the controller is still alive after the Starting flow.
            _eventAggregator.DuelStartingStateCompleted.Raise();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Any PvpErrorEvent reaching this controller completes it as failed with the carried
            // error and is reported as handled; other events go to the base handler.
            if (e is PvpErrorEvent pvpErrorEvent)
            {
                Complete(PvpDuelResult.CreateFailed(pvpErrorEvent.Error));
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            _waysToWinCts.DisposeIfNotNull();
            _subscriptions.DisposeAll();
            _forfeitConfirmationTokenSource.DisposeIfNotNull();
            // The state machine and the view are null-checked because OnStart can stop before
            // creating them.
            if (_stateMachine != null)
            {
                _stateMachine.InvalidTransitionRequested -= OnInvalidTransition;
            }

            if (_duelView != null)
            {
                _duelView.ForfeitButtonClicked -= OnForfeitButtonClicked;
                _duelView.WaysToWinButtonClicked -= OnWaysToWinButtonClicked;
                // Undoes Canvas.AddChild from CreateAndAddDuelViewAsync.
                Canvas.RemoveChild(_duelView);
            }
        }

        protected override void OnDispose()
        {
        }

        private async Task LoadModulesAsync()
        {
            // The modules controller is a child of this one; the event object carries the load
            // result back after dispatch.
            var pvpModuleSystem = _createControllerCommand.CreateAndAddController<PvpModulesController>(this, viewContext: ViewContext, canvas: Canvas);
            var loadRequestedEvent = new PvpModuleSystemLoadRequestedEvent();
            await pvpModuleSystem.DispatchAsyncEventAsync(loadRequestedEvent);

            if (IsControllerDead)
            {
                return;
            }

            // A failed load becomes a failed duel result with the module's error code and message;
            // a success leaves the controller running.
            if (loadRequestedEvent.Result.Status == PvpModuleOperationStatus.Failed)
            {
                Complete(PvpDuelResult.CreateFailed(new ReportableError(loadRequestedEvent.Result.ErrorCode, loadRequestedEvent.Result.ErrorMessage)));
            }
        }

        /// <summary>
        /// Handles the duel start message: a new config processor consumes the start data, then the
        /// machine runs Countdown and, if the controller survives, InProgress.
        /// </summary>
        private async void OnDuelStarted(PvpDuelStartDto dto)
        {
            _configProcessor = _configProcessorFactory();
            _configProcessor.ProcessDuelStart(dto);

            await _stateMachine.ToStateAsync(PvpDuelState.Countdown);
            if (IsControllerDead)
            {
                return;
            }

            await _stateMachine.ToStateAsync(PvpDuelState.InProgress);
        }

        private async void OnDuelFinished(PvpDuelFinishDto dto)
        {
            // If the opponent-forfeited popup was opened, waits for it to close first; when the
            // controller dies meanwhile, the duel still completes as a success.
            if (_forfeitPopupTcs != null)
            {
                await _forfeitPopupTcs.Task;
                if (IsControllerDead)
                {
                    Complete(PvpDuelResult.CreateSuccess());
                    return;
                }
            }

            // Closes the user's forfeit confirmation popup and any open ways-to-win popup before
            // the finish flow; the ways-to-win source is null when that popup is not open.
            _forfeitConfirmationTokenSource.Cancel();
            _waysToWinCts?.Cancel();
            _configProcessor.ProcessDuelFinish(dto);

            // On disconnection, the user state is updated and the disconnection popup is shown and
            // awaited before the finishing flow.
            if (dto.roundFinishType == DisconnectionFinishType)
            {
                _dataContext.Event.CurrentDuel.UpdateUsersState(PvpDuelUsersState.OpponentDisconnected);
                await ShowOpponentDisconnectedPopupAsync();
                if (IsControllerDead)
                {
                    Complete(PvpDuelResult.CreateSuccess());
                    return;
                }
            }

            // The invisible overlay blocks input while the Finishing flow runs; the duel then
            // completes as a success.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _stateMachine.ToStateAsync(PvpDuelState.Finishing);
            }

            Complete(PvpDuelResult.CreateSuccess());
        }

        /// <summary>
        /// Shows the themed opponent-disconnected popup in a child view context, with an invisible
        /// overlay and fade in/out, and returns when the popup command returns.
        /// </summary>
        private async Task ShowOpponentDisconnectedPopupAsync()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            using (var viewContext = ViewContext.CreateChild())
            {
                var showingBehavior = _showingBehaviorFactoryFunc()
                    .SetupDefaultSettings(false, false)
                    .Setup(x => x.SetupFadeInOut())
                    .Create();

                await _showPopupCommand.CreateAndShowPopupAsync<IPvpOpponentDisconnectedPopupView, Unit>(
                    _pathResolver.ResolveDuelDisconnectionPopupPath(_dataContext.Event.ThemeName),
                    viewContext,
                    StopToken,
                    showingBehavior: showingBehavior
                );
            }
        }

        private async void OnUserForfeited(PvpOpponentForfeitedDto forfeitedDto)
        {
            _dataContext.Event.CurrentDuel.UpdateUsersState(PvpDuelUsersState.OpponentForfeited);

            // The task source is created before the first await, so a finish message arriving
            // while the popup is up waits on it.
            _forfeitPopupTcs = new TaskCompletionSource<object>();
            // The opponent already forfeited, so any open forfeit confirmation popup of the user
            // is closed.
            _forfeitConfirmationTokenSource.Cancel();
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            using (var viewContext = ViewContext.CreateChild())
            {
                var showingBehavior = _showingBehaviorFactoryFunc()
                    .SetupDefaultSettings(false, false)
                    .Setup(x => x.SetupFadeInOut())
                    .Create();

                await _showPopupCommand.CreateAndShowPopupAsync<IPvpDuelForfeitPopupView, Unit>(
                    _pathResolver.ResolveOpponentForfeitedPopupPath(_dataContext.Event.ThemeName),
                    viewContext,
                    StopToken,
                    showingBehavior: showingBehavior
                );

                // TrySetResult leaves an already completed source unchanged instead of throwing.
                _forfeitPopupTcs.TrySetResult(null);
            }
        }

        /// <summary>
        /// Asks the user to confirm forfeiting; the popup uses the confirmation token, so an
        /// opponent forfeit or a duel finish closes it.
        /// </summary>
        private async void OnForfeitButtonClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            using (var viewContext = ViewContext.CreateChild())
            {
                var showingBehavior = _showingBehaviorFactoryFunc()
                    .SetupDefaultSettings(false, false)
                    .Setup(x => x.SetupFadeInOut())
                    .Create();

                var result = await _showPopupCommand
                    .CreateAndShowPopupAsync<IPvpDuelForfeitConfirmationPopupView, PvpForfeitPopupConfirmationResult>(
                        _pathResolver.ResolveForfeitConfirmationPopupPath(_dataContext.Event.ThemeName),
                        viewContext,
                        _forfeitConfirmationTokenSource.Token,
                        showingBehavior: showingBehavior
                    );

                // Only a completed popup answered with Confirm forfeits: the request goes to the
                // bus, user input is blocked and the user is marked as forfeited; a cancellation
                // or any other answer changes nothing.
                if (result.IsCompleted && result.Result == PvpForfeitPopupConfirmationResult.Confirm)
                {
                    _duelEventBus.Raise(PvpForfeitRequestedEvent.Default);
                    _userInputBlockingManager.RequestBlock();
                    _dataContext.Event.CurrentDuel.UpdateUsersState(PvpDuelUsersState.UserForfeited);
                }
            }
        }

        private void OnInvalidTransition(ReportableError error)
        {
            // Any transition the state machine rejects ends the duel as failed with the machine's
            // error.
            Complete(PvpDuelResult.CreateFailed(error));
        }

        /// <summary>
        /// Loads the themed duel view. A cancelled load completes the controller as failed and
        /// returns false; on success the forfeit and ways-to-win buttons are wired, the view is
        /// added to the canvas and the method returns true.
        /// </summary>
        private async Task<bool> CreateAndAddDuelViewAsync()
        {
            var viewOperationResult = await _duelViewsFactory.CreateDuelViewAsync(_dataContext.Event.ThemeName, StopToken);
            if (viewOperationResult.IsCancelled)
            {
                var error = new ReportableError(113005, "Failed to create duel view");
                Complete(PvpDuelResult.CreateFailed(error));
                return false;
            }

            if (IsControllerDead)
            {
                // The view was created but is no longer needed, so it is disposed here; OnStop
                // never sees it because _duelView is still null.
                viewOperationResult.DisposeIfCompleted();
                Cancel();
                return false;
            }

            _duelView = viewOperationResult.Result;
            _duelView.ForfeitButtonClicked += OnForfeitButtonClicked;
            _duelView.WaysToWinButtonClicked += OnWaysToWinButtonClicked;
            Canvas.AddChild(_duelView);
            return true;
        }

        /// <summary>
        /// Opens the ways-to-win popup behind an invisible overlay; a cancelled load or a dead
        /// controller disposes whatever was created and returns.
        /// </summary>
        private async void OnWaysToWinButtonClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var factoryOperation = await _viewsFactory.CreateWaysToWinPopupViewAsync(_dataContext.Event.ThemeName, StopToken);
                if (factoryOperation.IsCancelled || IsControllerDead)
                {
                    factoryOperation.DisposeIfCompleted();
                    return;
                }

                // The linked source is kept in the field so OnDuelFinished can close the popup;
                // the using blocks dispose the source, the popup view and the child context once
                // the popup returns.
                using (_waysToWinCts = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
                using (factoryOperation.Result)
                using (var viewContext = ViewContext.CreateChild())
                {
                    var showingBehavior = _showingBehaviorFactoryFunc()
                        .SetupDefaultSettings(false, false)
                        .Setup(x => x.SetupFadeInOut())
                        .Create();

                    await _showPopupCommand.ShowPopupAsync(factoryOperation.Result, viewContext, _waysToWinCts.Token, showingBehavior);
                }
            }

            _waysToWinCts = null;
        }

        /// <summary>
        /// Matching timed out: the status is recorded, RefundCurrentDuel is called, the
        /// OpponentNotFound flow runs and the duel completes as a success.
        /// </summary>
        private async void OnMatchingTimeout(PvpMatchingTimeoutDto timeoutDto)
        {
            _dataContext.Event.CurrentDuel.UpdateMatchingStatus(PvpDuelMatchingStatus.MatchingTimeout);
            _dataContext.Event.RefundCurrentDuel();
            
            await _stateMachine.ToStateAsync(PvpDuelState.OpponentNotFound);
            Complete(PvpDuelResult.CreateSuccess());
        }

        /// <summary>
        /// Follows the same path as a timeout, but records that the user quit matching.
        /// </summary>
        private async void OnMatchingForceQuit(PvpMatchingForceQuitEvent forceQuitEvent)
        {
            _dataContext.Event.CurrentDuel.UpdateMatchingStatus(PvpDuelMatchingStatus.UserForceQuit);
            _dataContext.Event.RefundCurrentDuel();
            
            await _stateMachine.ToStateAsync(PvpDuelState.OpponentNotFound);
            Complete(PvpDuelResult.CreateSuccess());
        }

        /// <summary>
        /// Input given by whoever creates the controller; the minigame view is passed on to the
        /// flow context.
        /// </summary>
        public class Parameters
        {
            public Parameters(IPvpPopupView minigameView)
            {
                MinigameView = minigameView;
            }

            public IPvpPopupView MinigameView { get; }
        }
    }
}
