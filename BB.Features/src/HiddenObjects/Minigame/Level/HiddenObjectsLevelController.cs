/*
 * Runs one round of the hidden objects minigame as a popup. It starts the round on the server,
 * builds the level view, and lets the player pick items by clicking them or by spending hints.
 * When every slot is collected, it reports the round to the server. The overridden load, create,
 * view-created and show steps set up the state that later event handlers rely on. After showing,
 * an optional tutorial and narrative play before the timing unit starts the round. The slots,
 * timing and penalty units share one level context and report back through events; item
 * collections and miss-click penalties are captured so the finish flow waits for them, and the
 * outcome is stored in ResultData as a Success or Fail Output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using Monosyne;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.HiddenObjects.Minigame.Level.Common;
using BB.Features.HiddenObjects.Common;
using BB.Features.HiddenObjects.Common.Communication;
using BB.Features.HiddenObjects.Common.Events;
using BB.Features.HiddenObjects.Common.Factories;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Common.Utils;
using BB.Features.HiddenObjects.Minigame.Level.Commands;
using BB.Features.HiddenObjects.Minigame.Level.Common.Animations;
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.HiddenObjects.Minigame.Level.Units;
using BB.Features.HiddenObjects.Minigame.Level.Views;
using BB.Features.HiddenObjects.Narrative;
using BB.Features.HiddenObjects.Tutorial;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Utils;
using BB.Features.Utils.Showing;
using BB.Utils;
using IAsyncDisposable = BB.Utils.IAsyncDisposable;

namespace BB.Features.HiddenObjects.Minigame.Level
{
    /// <summary>
    /// Popup controller for a single level round. Its data model is the LevelRoundModel returned by
    /// StartLevelRoundAsync, and its result is an Output.
    /// </summary>
    internal class HiddenObjectsLevelController : SaveUpPopupViewControllerBase<LevelRoundModel,
        IHiddenObjectsLevelControlPopupView,
        HiddenObjectsLevelController.Output>
    {
        private const int HintCost = 1;
        
        private readonly Parameters _parameters;
        private readonly IHiddenObjectsCommunicationService _hiddenObjectsCommunicationService;
        private readonly IHiddenObjectsViewFactory _hiddenObjectsViewFactory;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IHiddenObjectsUnitsFactory _hiddenObjectsUnitsFactory;
        private readonly IHiddenObjectsDataProvider _hiddenObjectsDataProvider;
        private readonly IHiddenObjectsDataUpdater _hiddenObjectsDataUpdater;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IHiddenObjectsLevelFinishCommand _hiddenObjectsLevelFinishCommand;
        private readonly IHiddenObjectsLevelAnimator _hiddenObjectsLevelAnimator;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IMusicCoordinator _musicCoordinator;

        /// <summary>
        /// Invisible overlay shown while data loads. It is cleared by ShowViewAsync or OnStopped,
        /// whichever runs first, and set to null so a second clear does nothing.
        /// </summary>
        private IDisposable _overlay;

        /// <summary>
        /// Shared by the slots, timing and penalty units. It also collects the user clicks that are
        /// later sent with FinishLevelRoundAsync.
        /// </summary>
        private IHiddenObjectsLevelContext _hiddenObjectsLevelContext;
        private IHiddenObjectsSlotsUnit _hiddenObjectsSlotsUnit;
        private IHiddenObjectsTimingUnit _hiddenObjectsTimingUnit;
        private IHiddenObjectsPenaltyUnit _hiddenObjectsPenaltyUnit;
        /// <summary>
        /// Instant reward arrays in the server's order. Each collection, picked or hinted, takes
        /// the next one, so the n-th collected item shows the n-th entry.
        /// </summary>
        private Queue<RewardModel[]> _instantRewardViewsQueue;
        /// <summary>
        /// Holds collection and miss-click tasks so that OnRoundFinished can await them through
        /// WaitCapturedAsync before finishing the level.
        /// </summary>
        private TasksCompletionAwaiter _taskAwaiter;
        /// <summary>
        /// Records the open, start and finish times of the round; all three are sent with
        /// FinishLevelRoundAsync.
        /// </summary>
        private LevelRoundTimeModel _roundTime;
        private IMusicPlaybackRegistration _musicPlaybackRegistration;

        public HiddenObjectsLevelController(Parameters parameters,
            IHiddenObjectsCommunicationService hiddenObjectsCommunicationService,
            IHiddenObjectsViewFactory hiddenObjectsViewFactory,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver, 
            IShowPopupCommand showPopupCommand,
            IHiddenObjectsUnitsFactory hiddenObjectsUnitsFactory, 
            IHiddenObjectsDataProvider hiddenObjectsDataProvider,
            IHiddenObjectsDataUpdater hiddenObjectsDataUpdater,
            IOverlayFactory overlayFactory,
            IHiddenObjectsLevelFinishCommand hiddenObjectsLevelFinishCommand,
            IHiddenObjectsLevelAnimator hiddenObjectsLevelAnimator,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            ICreateControllerCommand createControllerCommand,
            IMusicCoordinator musicCoordinator)
        {
            _parameters = parameters;
            _hiddenObjectsCommunicationService = hiddenObjectsCommunicationService;
            _hiddenObjectsViewFactory = hiddenObjectsViewFactory;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _showPopupCommand = showPopupCommand;
            _hiddenObjectsUnitsFactory = hiddenObjectsUnitsFactory;
            _hiddenObjectsDataProvider = hiddenObjectsDataProvider;
            _hiddenObjectsDataUpdater = hiddenObjectsDataUpdater;
            _overlayFactory = overlayFactory;
            _hiddenObjectsLevelFinishCommand = hiddenObjectsLevelFinishCommand;
            _hiddenObjectsLevelAnimator = hiddenObjectsLevelAnimator;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _createControllerCommand = createControllerCommand;
            _musicCoordinator = musicCoordinator;
        }

        protected override Task<IOperationResult<LevelRoundModel>> LoadDataAsync()
        {
            // Blocks input invisibly from the start of loading until the view begins to show or
            // the controller stops.
            _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay);
            
            // Goes through ProcessApiCallAsync, which turns cancellation or a failed game status
            // into an empty result.
            return ProcessApiCallAsync(_hiddenObjectsCommunicationService.StartLevelRoundAsync(_parameters.Id,
                _parameters.LevelNumber, ViewContext, StopToken));
        }

        protected override async Task<IOperationResult<IHiddenObjectsLevelControlPopupView>> CreateViewAsync()
        {
            IOperationResult<IHiddenObjectsLevelControlPopupView> operationResult = 
                await _hiddenObjectsViewFactory.CreateLevelControlPopupViewAsync(
                    Data.GameData.ThemeId, Data.Level.ThemeId, ViewContext, StopToken);

            // A cancelled view creation asks the host to close the whole game rather than leaving
            // an empty popup.
            if (operationResult.IsCancelled)
            {
                RequestCloseGame();
            }

            return operationResult;
        }

        protected override async Task OnViewCreatedAsync()
        {
            // Everything from here on needs both Data and PopupView, which is why this setup lives
            // here and not in the constructor.
            _hiddenObjectsLevelContext = new HiddenObjectsLevelContext(Data, PopupView);
            // Copying the rewards into a queue lets CollectItemAsync consume one reward array per
            // collected item.
            _instantRewardViewsQueue = new Queue<RewardModel[]>(Data.InstantRewardViews);
            _taskAwaiter = new TasksCompletionAwaiter();
            _roundTime = new LevelRoundTimeModel();
            
            _hiddenObjectsSlotsUnit = _hiddenObjectsUnitsFactory.CreateLevelSlotsUnit(_hiddenObjectsLevelContext);
            _hiddenObjectsTimingUnit = _hiddenObjectsUnitsFactory.CreateLevelTimingUnit(_hiddenObjectsLevelContext);
            _hiddenObjectsPenaltyUnit = _hiddenObjectsUnitsFactory.CreateLevelPenaltyUnit(_hiddenObjectsLevelContext);

            _hiddenObjectsSlotsUnit.SlotActivated += OnSlotActivated;
            _hiddenObjectsSlotsUnit.AllSlotsCollected += OnAllSlotsCollected;
            
            _hiddenObjectsTimingUnit.RoundStarted += OnRoundStarted;
            _hiddenObjectsTimingUnit.RoundFinished += OnRoundFinished;
            // Fires after HintsWarningDuration of round time. The handler unsubscribes itself, so
            // the warning shows only once per round.
            _hiddenObjectsTimingUnit.TickEventSource.Subscribe(OnHintWarningTick,
                _hiddenObjectsLevelContext.Data.HintsWarningDuration);
            
            _hiddenObjectsPenaltyUnit.PenaltyCharged += OnPenaltyCharged;

            PopupView.BackgroundClicked += OnPopupViewBackgroundClicked;
            PopupView.LevelView.ItemClicked += OnLevelViewItemClicked;
            PopupView.HintsComponent.Clicked += OnHintClicked;

            PopupView.HintsComponent.SetBalance(_hiddenObjectsDataProvider.HintsBalance);
            // Items the server lists as visible are shown up front; each id is looked up directly
            // in LevelView.Items.
            Data.VisibleItemIds.ForEach(id => PopupView.LevelView.Items[id].SetVisibility(true));

            _hiddenObjectsDataProvider.HintsBalanceUpdated += OnHintsBalanceUpdated;
            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(PopupView.BackgroundMusicPlayback);

            _hiddenObjectsTimingUnit.Initialize();

            IOperationResult operationResult =
                await _hiddenObjectsSlotsUnit.InitializeAsync(ViewContext, StopToken);
            
            // If slot setup is cancelled, the game is asked to close.
            if (operationResult.IsCancelled)
            {
                RequestCloseGame();
            }
        }

        protected override async Task ShowViewAsync()
        {
            // The invisible loading overlay is removed before any animation runs.
            ClearOverlay();
            
            // The caller-supplied appearance animation runs first. The disposable it returns is
            // kept and disposed only after the popup itself has been shown.
            IAsyncDisposable disappearDisposable = await _parameters.AppearanceAnimationFactory();
            
            // The controller may have been stopped during the await; in that case nothing further
            // is shown.
            if (IsControllerDead)
            {
                return;
            }

            IShowingBehavior showingBehavior = _showingBehaviorFactoryResolver()
                .WithShownCallback(OnViewShownAsync)
                .Setup(HiddenObjectsViewUtils.SetupFullscreenPopupShowingBehavior)
                .Setup(b =>
                { 
                    // Clearing only these two flags keeps the rest of the fullscreen setup, but
                    // the popup shows and hides without a canvas group fade.
                    b.ShowOptions &= ~ShowingBehaviorOptions.CanvasGroupFade;
                    b.HideOptions &= ~ShowingBehaviorOptions.CanvasGroupFadeOut;
                })
                .Create();

            // OnViewShownAsync, registered as the shown callback, starts the tutorial, narrative
            // and round flow.
            await _showPopupCommand.ShowPopupAsync(PopupView, ViewContext, StopToken, showingBehavior);
            
            if (IsControllerDead)
            {
                return;
            }

            await disappearDisposable.DisposeAsync();
        }

        protected override Task OnViewClosedAsync()
        {
            return Task.CompletedTask;
        }
        
        protected override void OnViewDisposing()
        {
            // Undoes each subscription made in OnViewCreatedAsync, then disposes the timing unit
            // and the music registration.
            PopupView.BackgroundClicked -= OnPopupViewBackgroundClicked;
            PopupView.LevelView.ItemClicked -= OnLevelViewItemClicked;
            PopupView.HintsComponent.Clicked -= OnHintClicked;

            _hiddenObjectsSlotsUnit.SlotActivated -= OnSlotActivated;
            _hiddenObjectsSlotsUnit.AllSlotsCollected -= OnAllSlotsCollected;
            
            _hiddenObjectsTimingUnit.RoundStarted -= OnRoundStarted;
            _hiddenObjectsTimingUnit.RoundFinished -= OnRoundFinished;
            _hiddenObjectsTimingUnit.TickEventSource.Unsubscribe(OnHintWarningTick);
            
            _hiddenObjectsPenaltyUnit.PenaltyCharged -= OnPenaltyCharged;
            _hiddenObjectsTimingUnit.Dispose();

            _hiddenObjectsDataProvider.HintsBalanceUpdated -= OnHintsBalanceUpdated;
            _musicPlaybackRegistration.Dispose();
        }

        protected override void OnStopped()
        {
            // Covers a stop that happens before ShowViewAsync ran, which would otherwise leave the
            // invisible overlay up.
            ClearOverlay();
            base.OnStopped();
        }

        private Task OnViewShownAsync()
        {
            // One fade covers both the tutorial and the pre-level narrative, and StartRound is
            // told about it. For example, with the tutorial off and no narrative there is no fade
            // and fromFade is false.
            bool showFade = _parameters.ShowTutorial || Data.NarrativeBeforeLevel != null;
            
            // Controls stay deactivated through the tutorial and narrative; only OnRoundStarted
            // turns them back on.
            return new Flow(StopToken)
                .WithVoid(PopupView.DeactivateControls)
                .WithTask(PopupView.ShowFadeAsync, whereCondition: showFade)
                .WithTask(ShowTutorialAsync, whereCondition: _parameters.ShowTutorial)
                .WithTask(() => ShowNarrativeAsync(Data.NarrativeBeforeLevel), 
                    whereCondition: Data.NarrativeBeforeLevel != null)
                .WithVoid(() => StartRound(showFade))
                .Run();
        }

        private async Task ShowTutorialAsync()
        {
            // Active slots are opened before the tutorial controller is created, so the tutorial
            // runs with the slots already shown.
            await _hiddenObjectsSlotsUnit.OpenActiveSlotsAsync();

            if (IsControllerDead)
            {
                return;
            }
            
            // The child view context is disposed once the tutorial controller's task completes.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                HiddenObjectsTutorialLevelController.Parameters parameters =
                    new HiddenObjectsTutorialLevelController.Parameters(
                        Data.GameData.ThemeId, PopupView);
                
                // Added inside PopupView.Content, so the tutorial sits within the level popup.
                await _createControllerCommand.CreateAndAddControllerAsync<HiddenObjectsTutorialLevelController,
                    HiddenObjectsTutorialLevelController.Parameters, Unit>(this, parameters, 
                    container: PopupView.Content, viewContext: childViewContext);
            }
        }

        private void StartRound(bool fromFade)
        {
            // Open time is taken when the preloader appears. Start time is taken later, in
            // OnRoundStarted, once the timing unit reports the round running.
            _roundTime.SetOpenTime();
            PopupView.ShowRoundPreloader(fromFade);
            _hiddenObjectsTimingUnit.StartRound();
        }

        private async void OnPopupViewBackgroundClicked(Point position)
        {
            // A click on the background goes to the penalty unit. The task is captured so the
            // round cannot finish while it is still running.
            await _taskAwaiter.CaptureTaskAsync(
                _hiddenObjectsPenaltyUnit.ProcessMissClickAsync(new Vector2D(position), StopToken));
        }

        private async void OnLevelViewItemClicked(IHiddenObjectsItemComponent itemComponent)
        {
            int itemId = itemComponent.Id;

            // Only a successful lock records the click and collects the item; a failed lock
            // ignores the click entirely.
            if (_hiddenObjectsSlotsUnit.TryLockActiveItem(itemId))
            {
                _hiddenObjectsLevelContext.AddUserClick(ClickModel.CreatePickItemModel(Time.Now, itemId));
                await CollectItemAsync(itemComponent);
            }
        }

        private void OnSlotActivated(int itemId)
        {
            // An item becomes clickable only after the slots unit activates it.
            PopupView.LevelView.Items[itemId].Enable();
        }

        private void OnHintWarningTick()
        {
            PopupView.HintsComponent.ShowWarning();
            _hiddenObjectsTimingUnit.TickEventSource.Unsubscribe(OnHintWarningTick);
        }

        private async void OnHintClicked()
        {
            // Both conditions are needed: with zero hints or no lockable item, nothing is spent or
            // recorded. Otherwise the hint click is recorded, one hint is removed from the
            // balance, and the item is collected with the hint flag set.
            if (_hiddenObjectsDataProvider.HintsBalance > 0 && 
                _hiddenObjectsSlotsUnit.TryLockRandomActiveItem(out int itemId))
            {
                _hiddenObjectsLevelContext.AddUserClick(ClickModel.CreateHintItemModel(Time.Now, itemId));
                _hiddenObjectsDataUpdater.AddHints(-1);
                IHiddenObjectsItemComponent item = PopupView.LevelView.Items[itemId];
                await CollectItemAsync(item, isHintUsed: true);
            }
        }

        private async void OnHintsBalanceUpdated(int oldValue, int newValue)
        {
            // Animates the displayed balance from the old value to the new one.
            await PopupView.HintsComponent.UpdateBalanceAsync(oldValue, newValue, StopToken);
        }

        private void OnPenaltyCharged(int penaltySeconds)
        {
            // Penalty seconds are handed to the timing unit, which owns the round time.
            _hiddenObjectsTimingUnit.ProcessPenalty(penaltySeconds);
        }

        private void OnAllSlotsCollected()
        {
            // Collecting all slots ends the round through the timing unit rather than directly
            // here.
            _hiddenObjectsTimingUnit.FinishRound();
        }

        private async void OnRoundStarted()
        {
            _roundTime.SetStartTime();
            PopupView.ShowRound();
            PopupView.ActivateControls();
            await _hiddenObjectsSlotsUnit.OpenActiveSlotsAsync();
        }
        
        private async void OnRoundFinished()
        {
            // Finish time is recorded before waiting for pending tasks, so trailing animations do
            // not count toward the round time.
            _roundTime.SetFinishTime();

            // Controls are turned off first so no new click can start a task after the wait. Then
            // pending tasks are awaited, the level is finished, and the popup closes with
            // Unit.Nothing.
            await new Flow(StopToken)
                .WithVoid(PopupView.DeactivateControls)
                .WithTask(_taskAwaiter.WaitCapturedAsync)
                .WithTask(ShowLevelCompleteAsync)
                .WithVoid(() => PopupView.DoClose(Unit.Nothing))
                .Run();
        }

        private Task CollectItemAsync(IHiddenObjectsItemComponent itemComponent, bool isHintUsed = false)
        {
            // Takes the reward array for this collection, or the default when the queue is empty.
            RewardModel[] instantRewardViews = _instantRewardViewsQueue.DequeueOrDefault();
            
            // Sums the hint rewards in that array. For example, hint rewards of 2 and 1 plus a
            // coin reward give 3. A null array leaves the sum null and no hints are added. An
            // array with no hint rewards gives 0, and AddHints(0) is still called.
            int? hintsAsInstantRewards = (int?)instantRewardViews?
                .Where(r => r.Type == RewardType.HiddenObjectsHints)
                .Sum(r => r.Amount);
            
            // The animation, hint credit and slot reopening run in this order inside one captured
            // task, so the finish flow waits for the whole sequence.
            return _taskAwaiter.CaptureTaskAsync(new Flow(StopToken)
                .WithTask(() => _hiddenObjectsLevelAnimator.ShowCollectItemAnimationAsync(PopupView, itemComponent, 
                    Data.Level.ThemeId, instantRewardViews, isHintUsed, StopToken))
                .WithVoid(() => _hiddenObjectsDataUpdater.AddHints(hintsAsInstantRewards ?? 0), 
                    whereCondition: hintsAsInstantRewards != null)
                .WithTask(() => _hiddenObjectsSlotsUnit.ReopenSlotWithNextItemAsync(itemComponent.Id, StopToken))
                .Run());
        }

        private async Task ShowLevelCompleteAsync()
        {
            // Sends the recorded clicks, the round times and the items the slots unit never
            // displayed.
            IOperationResult<FinishLevelRoundModel> operationResult = await CallFinishLevelRoundAsync();

            if (IsControllerDead)
            {
                return;
            }

            // A cancelled result asks the game to close and skips the success flow.
            if (operationResult.IsCancelled)
            {
                RequestCloseGame();
                return;
            }

            FinishLevelRoundModel finishData = operationResult.Result;
            
            // ResultData is set before the fade and popups run, so it is already in place if the
            // controller stops during them.
            ResultData = Output.Success(finishData.CompletedParts, finishData.Level, finishData.Saga, 
                finishData.FreeHintsAmount, finishData.HintsWidgetModel, finishData.NarrativeAfterLevelUnlock);

            // After the fade, the post-level narrative plays if the server sent one. Then local
            // round data is updated, and the completion popup runs last.
            await new Flow(StopToken)
                .WithTask(PopupView.ShowFadeAsync)
                .WithTask(() => ShowNarrativeAsync(finishData.NarrativeAfterLevel),
                    whereCondition: finishData.NarrativeAfterLevel != null)
                .WithVoid(() => UpdateRoundData(finishData))
                .WithTask(() => ShowCompletePopupAsync(finishData))
                .Run();
        }

        private async Task<IOperationResult<FinishLevelRoundModel>> CallFinishLevelRoundAsync()
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                // Uses the game id from the round data and the level number from Parameters.
                return await ProcessApiCallAsync(_hiddenObjectsCommunicationService.FinishLevelRoundAsync(
                    Data.GameData.GameId, _parameters.LevelNumber, _hiddenObjectsLevelContext.Clicks, _roundTime,
                    _hiddenObjectsSlotsUnit.NotDisplayedItems, childViewContext, StopToken));
            }
        }

        private async Task ShowNarrativeAsync(NarrativeModel narrative)
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                HiddenObjectsNarrativeController.Parameters parameters =
                    new HiddenObjectsNarrativeController.Parameters(Data.GameData.ThemeId, narrative.ResourceId);
                
                await _createControllerCommand.CreateAndAddControllerAsync<HiddenObjectsNarrativeController,
                    HiddenObjectsNarrativeController.Parameters, Unit>(this, parameters,
                    viewContext: childViewContext);
            }
        }
        
        private async Task ShowCompletePopupAsync(FinishLevelRoundModel finishData)
        {
            // Background music is paused for the completion popup and is not resumed here.
            PopupView.BackgroundMusicPlayback.Pause();
            
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
            {
                await _hiddenObjectsLevelFinishCommand.ExecuteAsync(this, Data.GameData.ThemeId, finishData,
                    childViewContext, StopToken);
            }
        }

        /// <summary>
        /// Shared wrapper for both server calls. It shows a faded spinner while awaiting and
        /// returns data only when the response has it. Every other path acts on the game status and
        /// then returns an empty result.
        /// </summary>
        private async Task<IOperationResult<T>> ProcessApiCallAsync<T>(
            Task<IOperationResult<SaveUpDataModel<T>>> getDataOperationTask)
        {
            IOperationResult<SaveUpDataModel<T>> operationResult;

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                operationResult = await getDataOperationTask;

                // Returning inside the using block still disposes the spinner.
                if (operationResult.IsCancelled)
                {
                    return new OperationResult<T>();
                }
            }

            SaveUpDataModel<T> result = operationResult.Result;

            if (result.HasData)
            {
                return new OperationResult<T>(result.Data);
            }
            
            // The spinner is already gone here, so status handling and feature popups run without
            // it. NotEnoughPoints stores a Fail output, Expired asks the game to close with the
            // features, UnderMaintenance does nothing, and any other status shows the features.
            switch (result.GameStatus)
            {
                case SaveUpGameStatus.NotEnoughPoints:
                    ResultData = Output.Fail(result.FailedData);
                    break;
                case SaveUpGameStatus.Expired:
                    RequestCloseGame(result.FailedData);
                    break;
                case SaveUpGameStatus.UnderMaintenance:
                    break;
                default:
                    await ShowFeaturesAsync(result.FailedData);
                    break;
            }
            
            return new OperationResult<T>();
        }
        
        private void ClearOverlay()
        {
            if (_overlay != null)
            {
                _overlay.Dispose();
                _overlay = null;
            }
        }
        
        private Task ShowFeaturesAsync(FeatureModel[] features)
        {
            return SaveUpFeaturesUtils.ShowFeaturesAsync(this, _featuredTriggeringSystem, features);
        }
        
        private void RequestCloseGame(FeatureModel[] features = null)
        {
            // Once the controller is no longer alive, late callbacks after a stop dispatch
            // nothing.
            if (IsControllerAlive)
            {
                DispatchBubblingEvent(new HiddenObjectsRequestCloseEvent(features));
            }
        }

        private void UpdateRoundData(FinishLevelRoundModel finishLevelRoundModel)
        {
            RoundDataModel roundDataModel = finishLevelRoundModel.RoundDataModel;
            
            // The two flags are checked independently, so a finish that completes both the level
            // and the saga updates both the round data and the final rewards.
            if (finishLevelRoundModel.CompletedParts.HasFlag(CompletedParts.Level))
            {
                _hiddenObjectsDataUpdater.UpdateRoundData(roundDataModel.ActiveLevelNumber, 
                    roundDataModel.LastLevelNumber, roundDataModel.ActiveLevelRewardViews);
            }

            if (finishLevelRoundModel.CompletedParts.HasFlag(CompletedParts.Saga))
            {
                _hiddenObjectsDataUpdater.UpdateFinalRewards(roundDataModel.LastLevelRewardViews);
            }
        }

        public class Parameters
        {
            public readonly int Id;
            public readonly int LevelNumber;
            public readonly bool ShowTutorial;
            /// <summary>
            /// Awaited at the start of ShowViewAsync; the disposable it returns is disposed after
            /// the popup is shown.
            /// </summary>
            public readonly Func<Task<IAsyncDisposable>> AppearanceAnimationFactory;

            public Parameters(int id, int levelNumber, bool showTutorial, 
                Func<Task<IAsyncDisposable>> appearanceAnimationFactory)
            {
                Id = id;
                LevelNumber = levelNumber;
                ShowTutorial = showTutorial;
                AppearanceAnimationFactory = appearanceAnimationFactory;
            }
        }

        public class Output
        {
            /// <summary>
            /// True only for Success. A Fail output leaves the other fields empty and carries the
            /// features reported with the failed status.
            /// </summary>
            public readonly bool IsComplete;
            public readonly CompletedParts CompletedParts;
            public readonly LevelCardModel NewLevelCard;
            public readonly SagaModel NewSaga;
            public readonly int FreeHintsAmount;
            public readonly HintsWidgetModel HintsWidgetModel;
            public readonly NarrativeModel NarrativeAfterLevelUnlock;
            public readonly FeatureModel[] OutOfBalanceFeatures;

            private Output(bool isComplete, CompletedParts completedParts, LevelCardModel newLevelCard,
                SagaModel newSaga, int freeHintsAmount, HintsWidgetModel hintsWidgetModel, 
                NarrativeModel narrativeAfterLevelUnlock, FeatureModel[] outOfBalanceFeatures)
            {
                IsComplete = isComplete;
                CompletedParts = completedParts;
                NewLevelCard = newLevelCard;
                NewSaga = newSaga;
                FreeHintsAmount = freeHintsAmount;
                HintsWidgetModel = hintsWidgetModel;
                NarrativeAfterLevelUnlock = narrativeAfterLevelUnlock;
                OutOfBalanceFeatures = outOfBalanceFeatures;
            }

            public static Output Success(CompletedParts completedParts, LevelCardModel newLevelCard,
                SagaModel newSaga, int freeHintsAmount, HintsWidgetModel hintsWidgetModel, 
                NarrativeModel narrativeAfterLevelUnlock)
            {
                // A successful output carries an empty features array, never null.
                return new Output(true, completedParts, newLevelCard, newSaga, freeHintsAmount, hintsWidgetModel, 
                    narrativeAfterLevelUnlock, Array.Empty<FeatureModel>());
            }

            public static Output Fail(FeatureModel[] outOfBalanceFeatures)
            {
                // A failure output has CompletedParts.None, null models and zero free hints.
                return new Output(false, CompletedParts.None, null, null, 0, null, null, outOfBalanceFeatures);
            }
        }
    }
}
