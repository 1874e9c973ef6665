/*
 * Runs one session of a pick-a-cell minigame tied to a server-side blast. OnStart shows a spinner
 * and runs a Flow in order: load server data, preload resources and configs, overlay the current
 * board's config onto the cells, build the popup view and HUD, show the popup, then report the
 * close to the server unless a failure already handled it. While the popup is open, each cell
 * click goes through ProcessPickCellAsync: a server pick with the UI locked, reward claiming, the
 * reveal animation, then the win command that decides whether to leave. HUD buttons and routed
 * events share _data and _dataInfo, and OnStop undoes the subscriptions made while the view was
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Blast.Common.Animations;
using BB.Features.Blast.Common.Communication.Analytics;
using BB.Features.Blast.Common.Communication.Services;
using BB.Features.Blast.Common.Events;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Models;
using BB.Features.Blast.Common.Minigame.Components;
using BB.Features.Blast.Common.Minigame.Popups;
using BB.Features.Blast.Common.Minigame.Popups.Views;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.Blast.Common.Minigame.Win;
using BB.Features.Blast.Common.Tutorial;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Hud;
using BB.Features.Shared.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Commands;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Utils;
using Core;

namespace BB.Features.Blast.Common.Minigame
{
    /// <summary>
    /// Produces a SaveUpControllerResult. TriggerCloseBlastFeaturesAsync completes it with the
    /// close response, and OnStart completes it with an empty result once its Flow has finished.
    /// </summary>
    internal class BlastMinigameController : ControllerWithResultBase<SaveUpControllerResult>
    {
        /// <summary>
        /// Input data for one session, supplied when the controller is created.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Sent with every server call here: GetDataAsync, PickCellAsync and
            /// ProcessCloseGameAsync.
            /// </summary>
            public readonly int BlastId;
            /// <summary>
            /// Used only in OnPopupShow, where it is reported to analytics as the place the game
            /// was opened from.
            /// </summary>
            public readonly SaveUpGameSource Source;

            public Parameters(int blastId, SaveUpGameSource source)
            {
                BlastId = blastId;
                Source = source;
            }
        }
        
        private readonly Parameters _parameters;
        private readonly IBlastCommunicationService _blastCommunicationService;
        private readonly IErrorHandler _errorHandler;
        private readonly IBlastResourcesLoader _blastResourcesLoader;
        private readonly IBlastViewFactory _blastViewFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IProcessBlastWinCommand _processBlastWinCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBlastMinigameAnimator _animator;
        private readonly IRewardsManager _rewardsManager;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly ISaveUpCurrencyProvider _saveUpCurrencyProvider;
        private readonly BlastAnalytics _blastAnalytics;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly ICreateProgressPassControllerCommand _createProgressPassControllerCommand;
        private readonly IAggregateCache _aggregateCache;
        /// <summary>
        /// Called in CreateMinigamePopupViewAsync and not earlier, because the presenter needs the
        /// HudComponent of the popup view, which does not exist until then.
        /// </summary>
        private readonly Func<ISaveUpHudComponent, ISaveUpCurrencyProvider, ISaveUpHudPresenter> _hudPresenterFactory;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;

        /// <summary>
        /// Read once from settings. It is passed to HUD initialization and to the rules popup's
        /// elite status.
        /// </summary>
        private readonly bool _isEliteUiEnabled;
        
        /// <summary>
        /// Spinner overlay created in OnStart. OnPopupShow disposes it and sets it to null, so the
        /// call in OnStop only has an overlay to dispose if the popup never showed.
        /// </summary>
        private IDisposable _overlay;
        
        /// <summary>
        /// Replaced as a whole by LoadDataAsync and RefreshDataAsync. Its Cells and Boards are
        /// changed in place by ApplyBoardConfig.
        /// </summary>
        private BlastDataModel _data;
        /// <summary>
        /// Usually equal to _data.Info. The tutorial result and each pick result replace it without
        /// touching _data, so after a pick it can be newer than _data.Info.
        /// </summary>
        private BlastInfoModel _dataInfo;
        /// <summary>
        /// Set when a failure response has already triggered its own features, or when the limit is
        /// reached or the event has expired. While it is true, the Flow in OnStart skips
        /// TriggerCloseBlastFeaturesAsync.
        /// </summary>
        private bool _shouldIgnoreCloseImpression;
        private IBlastMinigamePopupView _minigamePopupView;
        private BlastMinigameAnimationConfig _config;
        private BlastMinigameBoardsConfig _boardsConfig;
        /// <summary>
        /// Non-null only after CreateMinigamePopupViewAsync has registered the popup's sound
        /// player. OnStop unregisters it.
        /// </summary>
        private IMusicPlaybackRegistration _musicPlaybackRegistration;
        private ISaveUpHudPresenter _hudPresenter;

        public BlastMinigameController(Parameters parameters, IErrorHandler errorHandler, IBlastResourcesLoader blastResourcesLoader,
            IBlastViewFactory blastViewFactory, IOverlayFactory overlayFactory, IShowPopupCommand showPopupCommand, IFeaturedTriggeringSystem featuredTriggeringSystem,
            IProcessBlastWinCommand processBlastWinCommand, IBlastCommunicationService blastCommunicationService, ICreateControllerCommand createControllerCommand,
            IBlastMinigameAnimator animator, IRewardsManager rewardsManager, IMusicCoordinator musicCoordinator, ISaveUpCurrencyProvider saveUpCurrencyProvider,
            BlastAnalytics blastAnalytics, IOpenStoreCommand openStoreCommand, ICreateProgressPassControllerCommand createProgressPassControllerCommand,
            IAggregateCache aggregateCache, Func<ISaveUpHudComponent, ISaveUpCurrencyProvider, ISaveUpHudPresenter> hudPresenterFactory, ISaveUpSettings saveUpSettings, ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand)
        {
            _parameters = parameters;
            _blastViewFactory = blastViewFactory;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _processBlastWinCommand = processBlastWinCommand;
            _blastCommunicationService = blastCommunicationService;
            _errorHandler = errorHandler;
            _blastResourcesLoader = blastResourcesLoader;
            _createControllerCommand = createControllerCommand;
            _animator = animator;
            _rewardsManager = rewardsManager;
            _musicCoordinator = musicCoordinator;
            _saveUpCurrencyProvider = saveUpCurrencyProvider;
            _blastAnalytics = blastAnalytics;
            _openStoreCommand = openStoreCommand;
            _createProgressPassControllerCommand = createProgressPassControllerCommand;
            _aggregateCache = aggregateCache;
            _hudPresenterFactory = hudPresenterFactory;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;

            _isEliteUiEnabled = saveUpSettings.IsEliteUiEnabled;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Async void, so the lifecycle caller does not wait for this. Each Flow step depends on
        /// the fields set by the one before it. ApplyBoardConfig needs both _boardsConfig and
        /// _dataInfo, and showing the popup needs the created view.
        /// </summary>
        protected override async void OnStart()
        {
            _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay);
            // Board numbers are treated as 1-based throughout, so board 1 maps to index 0. The
            // close step runs only after ShowMinigamePopupViewAsync returns, and only while
            // _shouldIgnoreCloseImpression is still false.
            await
                new Flow(StopToken, nameof(BlastMinigameController))
                    .WithTask(LoadDataAsync, nameof(LoadDataAsync))
                    .WithTask(PreloadResourcesAsync, nameof(PreloadResourcesAsync))
                    .WithVoid(() => ApplyBoardConfig(_dataInfo.CurrentBoardNumber - 1), nameof(ApplyBoardConfig))
                    .WithTask(CreateMinigamePopupViewAsync, nameof(CreateMinigamePopupViewAsync))
                    .WithTask(ShowMinigamePopupViewAsync, nameof(ShowMinigamePopupViewAsync))
                    .WithTask(TriggerCloseBlastFeaturesAsync, () => !_shouldIgnoreCloseImpression,
                        nameof(TriggerCloseBlastFeaturesAsync))
                    .Run();

            Complete(SaveUpControllerResult.Empty);
        }
        
        /// <summary>
        /// Every member is null-checked because Stop can arrive before the Flow has created the
        /// HUD, the music registration or the view. Removing a handler that was never added is
        /// harmless for C# events.
        /// </summary>
        protected override void OnStop()
        {
            if (_hudPresenter != null)
            {
                _hudPresenter.HudComponent.CurrencyButtonClicked -= OnBuyExtraPicksClicked;
                _hudPresenter.HudComponent.RulesButtonClicked -= OnRulesButtonClicked;
                _hudPresenter.HudComponent.MapButtonClicked -= OnMapButtonClicked;
                _hudPresenter.HudComponent.EliteButtonClicked -= OnEliteButtonClicked;

                // The handlers are removed before Deinitialize, so no click reaches this
                // controller while the HUD is being torn down.
                _hudPresenter.Deinitialize();
            }

            if (_musicPlaybackRegistration != null)
            {
                _musicCoordinator.Unregister(_musicPlaybackRegistration);
            }

            _overlay.DisposeIfNotNull();

            if (_minigamePopupView != null)
            {
                _minigamePopupView.CellClicked -= OnCellClicked;

                _minigamePopupView.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Returns true for the events handled here. Any other event goes to the base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case OpenMapRequestedAsyncEvent ev1:
                    // The map is opened with dataLoaded: true and an invisible overlay.
                    // OnMapButtonClicked passes dataLoaded: false and the default overlay instead.
                    HandleAsyncEvent(ev1, _ => _createProgressPassControllerCommand.ExecuteAsync(this, _data.ExpirationTime, dataLoaded: true, ViewContext, StopToken, OverlaySettings.InvisibleOverlay));
                    
                    // Puts the current _data.ProgressPass back into the shared cache, the same
                    // value LoadDataAsync stored.
                    _aggregateCache.Set<Shared.Components.ProgressPassComponent.Domain.Model.ProgressPass>(_data.ProgressPass);
                    return true;
                case RefreshDataAsyncEvent ev2:
                    HandleAsyncEvent(ev2, RefreshDataAsync);
                    return true;
                case ExtraPicksBuyRequestAsyncEvent ev3:
                    HandleAsyncEvent(ev3, _ => TriggerBuyExtraPickAsync());
                    return true;
                case OpenRulesRequestEvent _:
                    // The rules popup is not awaited here. AvoidUnobserved keeps its task from
                    // going unobserved.
                    ShowRulesPopupAsync().AvoidUnobserved();
                    return true;
                case SwitchBoardAsyncEvent ev5:
                    HandleAsyncEvent(ev5, _ => SwitchBoardAsync());
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        /// <summary>
        /// First Flow step. Fills _data and _dataInfo, and throws FlowCanceledException to stop the
        /// remaining steps when there is no usable data.
        /// </summary>
        private async Task LoadDataAsync()
        {
            var dataResponse = await _blastCommunicationService.GetDataAsync(_parameters.BlastId, ViewContext, StopToken);
            if (dataResponse.IsCancelled)
            {
                throw new FlowCanceledException("GetData request failed.");
            }

            var saveUpDataModel = dataResponse.Result;
            // A response can arrive without data. Its FailedData features are triggered first, and
            // the flag then keeps the close step from firing as well.
            if (!saveUpDataModel.HasData)
            {
                await _featuredTriggeringSystem.TriggerAsync(saveUpDataModel.FailedData, this);
                
                _shouldIgnoreCloseImpression = true;
                throw new FlowCanceledException("GetData request failed.");
            }
            
            _data = saveUpDataModel.Data;
            _dataInfo = _data.Info;
            // Stores the progress pass in the shared cache for other components to read.
            _aggregateCache.Set<Shared.Components.ProgressPassComponent.Domain.Model.ProgressPass>(_data.ProgressPass);
        }

        /// <summary>
        /// The IsControllerDead check comes first, so a controller stopped during the preload quits
        /// quietly. An error popup is shown only if the load was cancelled while the controller is
        /// still alive.
        /// </summary>
        private async Task PreloadResourcesAsync()
        {
            var resourcesLoadOperation = await _blastResourcesLoader.PreloadResourcesAsync(StopToken);
            if (IsControllerDead)
            {
                throw new FlowCanceledException("Operation is cancelled");
            }

            if (resourcesLoadOperation.IsCancelled)
            {
                await LogAndShowResourcesLoadErrorPopupAsync("Preload resources failed.");
                throw new FlowCanceledException("Preload resources failed.");
            }
            
            // The animation config and the boards config are loaded at the same time. Reading
            // .Result after Task.WhenAll does not block, because both tasks have already finished.
            var configLoadTask = _blastViewFactory.GetMinigameAnimationConfigAsync(StopToken);
            var boardConfigLoadTask = _blastViewFactory.GetBoardsConfigAsync(StopToken);
            
            await Task.WhenAll(configLoadTask, boardConfigLoadTask);
            
            _config = configLoadTask.Result;
            _boardsConfig = boardConfigLoadTask.Result;
        }
        
        /// <summary>
        /// Copies data by position. The board at boardIndex gets its theme name from config entry
        /// boardIndex, and cell i of _data.Cells takes index and view type from config cell i. The
        /// config therefore needs an entry for this board and at least as many cells as
        /// _data.Cells, or the indexer throws. With no boards config, the server data is left
        /// unchanged.
        /// </summary>
        private void ApplyBoardConfig(int boardIndex)
        {
            if (_boardsConfig != null)
            {
                var currentBoardFromConfig = _boardsConfig.boards[boardIndex];
                
                _data.Boards[boardIndex].ThemeName = currentBoardFromConfig.theme_name;
                
                _data.Cells.ForEach((c, i) =>
                {
                    c.OverridenIndex = currentBoardFromConfig.cells[i].index;
                    c.ViewType = currentBoardFromConfig.cells[i].view_type;
                });
            }
        }

        /// <summary>
        /// The view is created from _data.Cells, which ApplyBoardConfig has already overridden. If
        /// the controller died during creation, a view that did finish is disposed before the Flow
        /// stops.
        /// </summary>
        private async Task CreateMinigamePopupViewAsync()
        {
            var minigamePopupViewCreation = await _blastViewFactory.CreateMinigamePopupViewAsync(_data.Cells, StopToken);
            if (IsControllerDead)
            {
                minigamePopupViewCreation.DisposeIfCompleted();
                throw new FlowCanceledException("Operation is cancelled");
            }

            if (minigamePopupViewCreation.IsCancelled)
            {
                await LogAndShowResourcesLoadErrorPopupAsync("Minigame popup was not created");
                throw new FlowCanceledException("Minigame popup was not created");
            }

            _minigamePopupView = minigamePopupViewCreation.Result;
            
            // The HUD is set up and filled with round data before any click handler is attached,
            // so no button can act on a HUD that is only half initialized.
            _hudPresenter = _hudPresenterFactory(_minigamePopupView.HudComponent, _saveUpCurrencyProvider);
            await _hudPresenter.InitializeAsync(_isEliteUiEnabled, _data.ExpirationTime, StopToken);
            if (IsControllerDead)
            {
                throw new FlowCanceledException("Operation is cancelled");
            }

            await RefreshRoundDataAsync(StopToken);
            if (IsControllerDead)
            {
                throw new FlowCanceledException("Operation is cancelled");
            }
            
            // These four subscriptions are removed in OnStop.
            _hudPresenter.HudComponent.CurrencyButtonClicked += OnBuyExtraPicksClicked;
            _hudPresenter.HudComponent.RulesButtonClicked += OnRulesButtonClicked;
            _hudPresenter.HudComponent.MapButtonClicked += OnMapButtonClicked;
            _hudPresenter.HudComponent.EliteButtonClicked += OnEliteButtonClicked;

            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(_minigamePopupView.SoundPlayer);
            _minigamePopupView.CellClicked += OnCellClicked;
            
            // Runs last, once the view exists, to apply the current board's theme as the
            // background.
            ApplyBoardThemeIfNotEmpty();
        }

        /// <summary>
        /// PopupShowed is subscribed before the popup is shown, so the first show reaches
        /// OnPopupShow.
        /// </summary>
        private async Task ShowMinigamePopupViewAsync()
        {
            _minigamePopupView.PopupShowed += OnPopupShow;

            // Hiding this popup does not break the controller, and the popup cannot be closed by
            // the user. DontRememberGroup is added on top of the default options.
            var showingBehavior = new BlastPopupShowingBehavior(isPopupHidingBreaksController: false, isPopupShowingNonClosable: true);
            showingBehavior.ShowOptions |= ShowingBehaviorOptions.DontRememberGroup;
            
            await _showPopupCommand.ShowPopupAsync(_minigamePopupView, ViewContext, StopToken, showingBehavior);
        }

        /// <summary>
        /// Hosts the tutorial as a child controller inside the popup's content. It returns a fresh
        /// BlastInfoModel that replaces _dataInfo. If the call is cancelled or returns no data, the
        /// game exits. In the no-data case the failure features are triggered and the close step is
        /// suppressed first.
        /// </summary>
        private async Task ShowIntroTutorialAsync(CancellationToken stopToken)
        {
            using var childViewContext = ViewContext.CreateChild();
            
            var blastTutorialParameters = new BlastTutorialIntroController.Parameters(_data.BlastId, _minigamePopupView, _config);
            var operationResult = await _createControllerCommand.CreateAndAddControllerAsync
                <BlastTutorialIntroController, BlastTutorialIntroController.Parameters, SaveUpDataModel<BlastInfoModel>>
                (this, blastTutorialParameters, null, null, childViewContext, _minigamePopupView.Content, stopToken: stopToken);
            if (operationResult.IsCancelled)
            {
                ExitGame();
                return;
            }
            
            var saveUpDataModel = operationResult.Result;
            if (!saveUpDataModel.HasData)
            {
                await _featuredTriggeringSystem.TriggerAsync(saveUpDataModel.FailedData, this);
                _shouldIgnoreCloseImpression = true;

                ExitGame();
                return;
            }
            
            _dataInfo = saveUpDataModel.Data;
        }

        /// <summary>
        /// Async void event handler. Every click starts its own ProcessPickCellAsync.
        /// </summary>
        private async void OnCellClicked(ICellComponent cellComponent)
        {
            await ProcessPickCellAsync(cellComponent, StopToken);
        }

        /// <summary>
        /// Opens the map with dataLoaded: false. The routed map event passes true.
        /// </summary>
        private async void OnMapButtonClicked()
        {
            await _createProgressPassControllerCommand.ExecuteAsync(this, _data.ExpirationTime, dataLoaded: false, ViewContext, StopToken);
        }

        private async void OnEliteButtonClicked()
        {
            // A spinner overlay stays up for the whole social-login trigger and is removed when
            // the using block ends.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.JoinElite, LoginSource.SaveUpEvent);
            }
        }

        private async void OnBuyExtraPicksClicked()
        {
            await TriggerBuyExtraPickAsync();
        }

        private async void OnRulesButtonClicked()
        {
            await ShowRulesPopupAsync();
        }

        /// <summary>
        /// The UI is locked only while the server pick is in flight. The lock is released before
        /// the reveal animation, rewards claim and win handling run.
        /// </summary>
        private async Task ProcessPickCellAsync(ICellComponent cellComponent, CancellationToken stopToken)
        {
            IOperationResult<BlastPickCellModel> callPickCellAsyncResult;
            using (LockUi())
            {
                callPickCellAsyncResult = await CallPickCellAsync(cellComponent, stopToken);
                if (callPickCellAsyncResult.IsCancelled)
                {
                    return;
                }
            }
            var pickCellData = callPickCellAsyncResult.Result;

            // Rewards for spending an extra pick are claimed before the reveal animation starts.
            ClaimRewards(pickCellData.SpendExtraPickRewards);

            await RevealCellAsync(pickCellData, cellComponent, stopToken);
            if (IsControllerDead)
            {
                return;
            }
            
            // _dataInfo changes only after the reveal. CreateCellRewardViewAsync therefore still
            // sees the board number from before the pick.
            _dataInfo = pickCellData.Info;

            BlastWinAction winAction;
            using (var childViewContext = ViewContext.CreateChild())
            {
                var processWinCommandResult =
                    await _processBlastWinCommand.ExecuteAsync(this, _data, pickCellData, childViewContext);
                if (processWinCommandResult.IsCancelled)
                {
                    return;
                }
                
                winAction = processWinCommandResult.Result;
            }

            // DoNothing leaves the board open for further picks. ExitGame reports analytics and
            // closes the popup. Any other value throws.
            switch (winAction)
            {
                case BlastWinAction.DoNothing:
                    return;
                case BlastWinAction.ExitGame:
                    _blastAnalytics.ReportBackToBingo();
                    ExitGame();
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(winAction), winAction, null);
            }
        }

        /// <summary>
        /// Every failure path returns an OperationResult created without data. Only the final line
        /// returns one that carries the pick model.
        /// </summary>
        private async Task<IOperationResult<BlastPickCellModel>> CallPickCellAsync(ICellComponent cellComponent, CancellationToken stopToken)
        {
            IOperationResult<SaveUpDataModel<BlastPickCellModel>> pickCellOperation;
            using (var childViewContext = ViewContext.CreateChild())
            {
                pickCellOperation = await _blastCommunicationService.PickCellAsync(_parameters.BlastId, cellComponent.Index, childViewContext, stopToken);                
            }

            if (pickCellOperation.IsCancelled)
            {
                // A cancelled pick request ends the whole game rather than just resetting the
                // cell.
                ExitGame();
                return new OperationResult<BlastPickCellModel>();
            }

            var pickCellResult = pickCellOperation.Result;
            if (!pickCellResult.HasData)
            {
                // Any failure features are triggered before the status is checked. If stopping was
                // requested meanwhile, the status is not handled at all.
                await TriggerAsync(pickCellResult.FailedData);
                if (stopToken.IsCancellationRequested)
                {
                    return new OperationResult<BlastPickCellModel>();
                }
                
                switch (pickCellResult.GameStatus)
                {
                    case SaveUpGameStatus.NotEnoughPoints:
                        // The out-of-balance tooltip appears only when the server sent no features
                        // of its own. ResetOpening then makes the cell pickable again either way.
                        if (pickCellResult.FailedData.IsNullOrEmpty())
                        {
                            _minigamePopupView.OutOfBalanceTooltip.Show();
                        }

                        cellComponent.ResetOpening();
                        break;

                    case SaveUpGameStatus.LimitReached:
                    // Both LimitReached and Expired suppress the close step and exit. Other
                    // statuses only trigger their features.
                    case SaveUpGameStatus.Expired:
                        _shouldIgnoreCloseImpression = true;
                        ExitGame();
                        break;
                }
                
                return new OperationResult<BlastPickCellModel>();
            }

            return new OperationResult<BlastPickCellModel>(pickCellResult.Data);
        }

        /// <summary>
        /// The content view is built first and attached to the cell only if building completed.
        /// Otherwise the cell opens with no reward view. The win sound plays before any animation.
        /// </summary>
        private async Task RevealCellAsync(BlastPickCellModel pickCellData, ICellComponent cellComponent, CancellationToken stopToken)
        {
            var crateViewOperationResult = await CreateCellRewardViewAsync(pickCellData, stopToken);
            if (stopToken.IsCancellationRequested)
            {
                return;
            }

            if (crateViewOperationResult.IsCompleted)
            {
                cellComponent.SetRewardView(crateViewOperationResult.Result);
            }

            _minigamePopupView.SoundPlayer.PlayWinSound(pickCellData.OutcomeType);
            switch (pickCellData.OutcomeType)
            {
                case BlastPickOutcomeType.Blast:
                    await cellComponent.OpenAsync(pickCellData.OutcomeType);
                    break;
                
                case BlastPickOutcomeType.Reward:
                    // Flow runs its tasks in order: the cell opens first, then the reward moves
                    // from the cell to the popup.
                    await new Flow(stopToken, "Collect reward")
                            .WithTask(() => cellComponent.OpenRevealedAsync(pickCellData.OutcomeType, stopToken))
                            .WithTask(() => _animator.MoveRewardAsync(cellComponent, _minigamePopupView, stopToken))
                            .Run();
                    break;
                
                case BlastPickOutcomeType.ExtraPick:
                    // WinExtraPickRewards are claimed only after the extra-pick animation has
                    // finished.
                    await new Flow(stopToken, nameof(RevealCellAsync))
                            .WithTask(() => cellComponent.OpenRevealedAsync(pickCellData.OutcomeType, stopToken))
                            .WithTask(() => _animator.MoveExtraPickAsync(cellComponent, _minigamePopupView, _config, stopToken))
                            .WithVoid(() => ClaimRewards(pickCellData.WinExtraPickRewards))
                            .Run();
                    break;

                default:
                    await cellComponent.OpenRevealedAsync(pickCellData.OutcomeType, stopToken);
                    break;
            }
        }

        /// <summary>
        /// Chooses the content by outcome. Blast uses the current board number, ExtraPick uses a
        /// fixed view, and any other outcome uses the reward view model. With no model it returns a
        /// result without a view, and RevealCellAsync then skips SetRewardView.
        /// </summary>
        private async Task<IOperationResult<IContentView>> CreateCellRewardViewAsync(BlastPickCellModel pickCellData, CancellationToken stopToken)
        {
            switch (pickCellData.OutcomeType)
            {
                case BlastPickOutcomeType.Blast:
                    return await _blastViewFactory.CreateBlastItemViewAsync(_dataInfo.CurrentBoardNumber, stopToken);
                
                case BlastPickOutcomeType.ExtraPick:
                    return await _blastViewFactory.CreateExtraPickItemViewAsync(stopToken);
                
                default:
                    if (pickCellData.CellRewardViewModel != null)
                    {
                        return await _blastViewFactory.CreateRewardViewAsync(pickCellData.CellRewardViewModel, stopToken);
                    }
                    
                    return new OperationResult<IContentView>();
            }
        }

        /// <summary>
        /// Relies on _dataInfo already holding the new board number from the latest pick. It
        /// re-applies the config for that board, rebuilds the cells, the theme and the HUD title
        /// and rewards.
        /// </summary>
        private Task SwitchBoardAsync()
        {
            ApplyBoardConfig(_dataInfo.CurrentBoardNumber - 1);
            
            _minigamePopupView.SetupBoard(_data.Cells);
            ApplyBoardThemeIfNotEmpty();
            return RefreshRoundDataAsync(StopToken);
        }

        /// <summary>
        /// Uses the same 1-based conversion as ApplyBoardConfig. An empty or null theme name leaves
        /// the current background in place.
        /// </summary>
        private void ApplyBoardThemeIfNotEmpty()
        {
            if (!_data.Boards[_dataInfo.CurrentBoardNumber - 1].ThemeName.IsNullOrEmpty())
            {
                _minigamePopupView.SetBoardBackground(_data.Boards[_dataInfo.CurrentBoardNumber - 1].ThemeName);    
            }
        }

        /// <summary>
        /// The title reads _dataInfo, which picks update, while isFinalBoard reads _data.Info,
        /// which changes only on load or refresh. For example, board 3 of 3 gives isFinalBoard
        /// true.
        /// </summary>
        private Task RefreshRoundDataAsync(CancellationToken stopToken)
        {
            _hudPresenter.HudComponent.UpdateTitle(_dataInfo.CurrentBoardNumber, _dataInfo.TotalBoards);
            var isFinalBoard = _data.Info.CurrentBoardNumber == _data.Info.TotalBoards;
            return _hudPresenter.UpdateRewardViewsAsync(isFinalBoard, _data.EventRewards, _data.BoardRewards, stopToken);
        }

        /// <summary>
        /// Sets a result on the event in all three paths, so whatever waits on it always gets an
        /// answer. On success it replaces _data and _dataInfo, but ApplyBoardConfig is not run
        /// again until SwitchBoardAsync.
        /// </summary>
        private async Task RefreshDataAsync(RefreshDataAsyncEvent e)
        {
            var dataResponse = await _blastCommunicationService.GetDataAsync(_parameters.BlastId, ViewContext, StopToken);
            if (dataResponse.IsCancelled)
            {
                e.SetResult(RefreshDataAsyncEvent.RefreshDataResult.CreateFailed());
                return;
            }

            var refreshedData = dataResponse.Result;
            if (!refreshedData.HasData)
            {
                e.SetResult(RefreshDataAsyncEvent.RefreshDataResult.CreateFailed(refreshedData.FailedData));
                _shouldIgnoreCloseImpression = true;
                return;
            }

            _data = refreshedData.Data;
            _dataInfo = _data.Info;
            e.SetResult(RefreshDataAsyncEvent.RefreshDataResult.CreateSuccess());
        }

        /// <summary>
        /// Both the child context and the invisible overlay last until the rules popup closes. The
        /// info button shows only when RulesInfoFeatures is not empty. After the popup closes, the
        /// handler is removed and the view disposed.
        /// </summary>
        private async Task ShowRulesPopupAsync()
        {
            using (var childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                var rulesPopupViewOperation = await CreateRulesPopupViewAsync();
                if (IsControllerDead || rulesPopupViewOperation.IsCancelled)
                {
                    return;
                }

                var rulesPagePopupView = rulesPopupViewOperation.Result;

                rulesPagePopupView.InfoButtonClicked += OnInfoButtonClicked;
                
                rulesPagePopupView.SetInfoButtonVisibility(!_data.RulesInfoFeatures.IsNullOrEmpty());
                rulesPagePopupView.SetEliteStatus(_isEliteUiEnabled);
                await _showPopupCommand.ShowPopupAsync(rulesPagePopupView, childViewContext, StopToken,
                    new BlastPopupShowingBehavior(isPopupHidingBreaksController: true, isPopupShowingNonClosable: true));

                rulesPagePopupView.InfoButtonClicked -= OnInfoButtonClicked;
                
                rulesPagePopupView.Dispose();
            }
        }

        /// <summary>
        /// If the controller died during creation, a finished view is disposed and a result without
        /// data is returned. On cancellation the error popup is shown, and the cancelled operation
        /// is passed back so the caller skips showing the popup.
        /// </summary>
        private async Task<IOperationResult<IBlastRulesPagePopupView>> CreateRulesPopupViewAsync()
        {
            var createViewOperation = await _blastViewFactory.CreateRulesPagePopupViewAsync(StopToken);
            if (IsControllerDead)
            {
                createViewOperation.DisposeIfCompleted();
                return new OperationResult<IBlastRulesPagePopupView>();
            }

            if (createViewOperation.IsCancelled)
            {
                await LogAndShowResourcesLoadErrorPopupAsync("Rules popup was not created.");
            }

            return createViewOperation;
        }
        
        /// <summary>
        /// Music is paused while the rules-info features run and resumes when the using block ends.
        /// </summary>
        private async void OnInfoButtonClicked()
        {
            using (_minigamePopupView.SoundPlayer.PauseResume())
            {
                await TriggerAsync(_data.RulesInfoFeatures);
            }
        }

        /// <summary>
        /// Shows the error popup in its own child context and awaits it, so the caller throws
        /// FlowCanceledException only after the popup is handled.
        /// </summary>
        private async Task LogAndShowResourcesLoadErrorPopupAsync(string message)
        {
            using (var popupViewContext = ViewContext.CreateChild())
            {
                await _errorHandler.HandleWithErrorPopupAsync(
                    new ReportableError(Errors.BlastLoadResourcesError, message), popupViewContext, StopToken);
            }
        }
        
        /// <summary>
        /// Completes the controller with the success data if present, or the failure data
        /// otherwise. A cancelled request completes nothing here.
        /// </summary>
        private async Task TriggerCloseBlastFeaturesAsync()
        {
            var saveUpDataModelOperationResult = await _blastCommunicationService.ProcessCloseGameAsync(_parameters.BlastId, ViewContext, StopToken);
            
            if (saveUpDataModelOperationResult.IsCompleted)
            {
                var saveUpDataModel = saveUpDataModelOperationResult.Result;
                var actualResult = saveUpDataModel.HasData ? saveUpDataModel.Data : saveUpDataModel.FailedData;
                Complete(new SaveUpControllerResult(actualResult));
            }
        }

        /// <summary>
        /// The analytics event is reported before anything else, whichever path follows. Both paths
        /// run under an invisible overlay.
        /// </summary>
        private async Task TriggerBuyExtraPickAsync()
        {
            _blastAnalytics.ReportGetMoreNets();
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            using (var childViewContext = ViewContext.CreateChild())
            {
                // fallback to store as default case
                if (_data.BuyExtraPickFeatures.IsNullOrEmpty())
                {
                    await _openStoreCommand.ExecuteAsync(this, StoreTab.Credits, StoreOpeningContext.CreateWithoutContext(StoreSourceType.BlastBuyExtraPicksClicked), childViewContext);
                    return;
                }

                await _featuredTriggeringSystem.TriggerAsync(_data.BuyExtraPickFeatures, this, childViewContext);
            }
        }

        /// <summary>
        /// Null or empty features return at once, without showing an overlay or creating a context.
        /// </summary>
        private async Task TriggerAsync(FeatureModel[] features)
        {
            if (features.IsNullOrEmpty())
            {
                return;
            }
            
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            using (var popupViewContext = ViewContext.CreateChild())
            {
                await _featuredTriggeringSystem.TriggerAsync(features, this, popupViewContext);
            }
        }

        /// <summary>
        /// Every path that leaves the game goes through here, closing the minigame popup with an
        /// empty value.
        /// </summary>
        private void ExitGame()
        {
            _minigamePopupView.DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Maps the rewards to their Ids, asks the rewards manager for those entries, and claims
        /// the entries it returns.
        /// </summary>
        private void ClaimRewards(IEnumerable<RewardModel> rewards)
        {
            var foundRewards = _rewardsManager.List(rewards.SelectArray(r => r.Id));
            _rewardsManager.ClaimRewards(foundRewards.ToArray());
        }

        /// <summary>
        /// Disables the HUD and the popup together and returns a disposable that enables both
        /// again. Callers wrap it in using, so the UI comes back even if an await throws.
        /// </summary>
        private IDisposable LockUi()
        {
            _hudPresenter.DisableUi();
            _minigamePopupView.DisableUi();

            return new DisposableSource(() =>
            {
                _hudPresenter.EnableUi();
                _minigamePopupView.EnableUi();
            });
        }

        /// <summary>
        /// Unsubscribes itself so it runs on the first show only, and replaces the spinner with a
        /// UI lock. _data is captured before the awaits, so the tutorial check uses the data as it
        /// was when the popup opened even if a refresh replaces _data meanwhile. Open features run
        /// first, and the tutorial follows only if the controller is still alive.
        /// </summary>
        private async void OnPopupShow()
        {
            _blastAnalytics.ReportOpenGame(_parameters.Source);
            _minigamePopupView.PopupShowed -= OnPopupShow;

            _overlay.DisposeIfNotNull();
            _overlay = null;

            var data = _data;
            using (LockUi())
            {
                await TriggerAsync(_data.OpenFeatures);
                if (!IsControllerAlive)
                {
                    return;
                }

                if (data.Info.IsShowTutorial)
                {
                    await ShowIntroTutorialAsync(StopToken);
                }
            }
        }
    }
}
