/*
 * Runs the full-screen saga popup of the hidden-objects minigame for one theme: it loads the saga
 * model from the communication service, builds the popup view and card unit, and after the popup
 * is visible plays an opening sequence of features, refund, hints teaser, sound prompt, narrative
 * and tutorial. Selecting a card opens a child level controller, and that level's output decides
 * whether the active card is refreshed, the next level unlocked, a narrative shown or the
 * saga-complete flow run. Every server call goes through ProcessApiCallAsync, which turns expired
 * or data-less responses into shown features, a popup close or a game-close request. The view
 * hooks read Data, so they depend on the data loaded by LoadDataAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.HiddenObjects.Common;
using BB.Features.HiddenObjects.Common.Communication;
using BB.Features.HiddenObjects.Common.Communication.Analytics;
using BB.Features.HiddenObjects.Common.Events;
using BB.Features.HiddenObjects.Common.Factories;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Utils;
using BB.Features.HiddenObjects.Minigame.Level;
using BB.Features.HiddenObjects.Minigame.Saga.Common;
using BB.Features.HiddenObjects.Minigame.Saga.Units;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Narrative;
using BB.Features.HiddenObjects.Tutorial;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Utils;
using BB.Features.Settings;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.Utils.Showing;
using BB.Features.Infra.Coordinators;
using BB.UI.ShowingBehavior;
using BB.Utils;
using IAsyncDisposable = BB.Utils.IAsyncDisposable;
using Using = BB.Utils.Using;
using Core;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Saga
{
    /// <summary>
    /// Saga screen controller: its result type is Unit, and it asks the game to close by
    /// dispatching a bubbling HiddenObjectsRequestCloseEvent instead of returning a value.
    /// </summary>
    internal class HiddenObjectsSagaController : SaveUpPopupViewControllerBase<GetSagaModel, IHiddenObjectsSagaPopupView, Unit>
    {
        /// <summary>
        /// Input for one saga session: Id is sent to the saga, hints and close calls, and Source is
        /// only reported to analytics once the popup is shown.
        /// </summary>
        public class Parameters
        {
            public readonly int Id;
            public readonly SaveUpGameSource Source;

            public Parameters(int themeId, SaveUpGameSource source)
            {
                Id = themeId;
                Source = source;
            }
        }

        private readonly Parameters _parameters;
        private readonly IHiddenObjectsCommunicationService _hiddenObjectsCommunicationService;
        private readonly IHiddenObjectsViewFactory _hiddenObjectsViewFactory;
        private readonly IHiddenObjectsUnitsFactory _hiddenObjectsUnitsFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IHiddenObjectsPathResolver _hiddenObjectsPathResolver;
        private readonly IHiddenObjectsDataProvider _hiddenObjectsDataProvider;
        private readonly IHiddenObjectsDataUpdater _hiddenObjectsDataUpdater;
        private readonly IHiddenObjectsSagaAnimator _hiddenObjectsSagaAnimator;
        private readonly HiddenObjectsEventAggregator _hiddenObjectsEventAggregator;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IHiddenObjectsAnalytics _hiddenObjectsAnalytics;
        private readonly SoundSettings _soundSettings;
        
        /// <summary>
        /// Created in OnViewCreatedAsync and disposed in OnViewDisposing, so it is only usable
        /// while the view exists.
        /// </summary>
        private IHiddenObjectsCardsUnit _cardsUnit;
        /// <summary>
        /// Supplies the cancellation token for the hints teaser loop; ShowHintsTeaserAsync takes a
        /// new token on each run and OnShowLevelRequested cancels it when a level opens.
        /// </summary>
        private CancellationTokenGenerator _teaserTokenGenerator;
        /// <summary>
        /// Holds the popup's background music registration from view creation until OnViewDisposing
        /// releases it.
        /// </summary>
        private IMusicPlaybackRegistration _musicPlaybackRegistration;

        public HiddenObjectsSagaController(
            Parameters parameters,
            IHiddenObjectsCommunicationService hiddenObjectsCommunicationService,
            IHiddenObjectsViewFactory hiddenObjectsViewFactory,
            IHiddenObjectsUnitsFactory hiddenObjectsUnitsFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
            IOverlayFactory overlayFactory,
            ICreateControllerCommand createControllerCommand,
            IHiddenObjectsPathResolver hiddenObjectsPathResolver,
            IHiddenObjectsDataProvider hiddenObjectsDataProvider,
            IHiddenObjectsDataUpdater hiddenObjectsDataUpdater,
            IHiddenObjectsSagaAnimator hiddenObjectsSagaAnimator,
            HiddenObjectsEventAggregator hiddenObjectsEventAggregator,
            IOpenStoreCommand openStoreCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IShowPopupCommand showPopupCommand,
            IMusicCoordinator musicCoordinator,
            IHiddenObjectsAnalytics hiddenObjectsAnalytics,
            SoundSettings soundSettings
        )
        {
            _parameters = parameters;
            _hiddenObjectsCommunicationService = hiddenObjectsCommunicationService;
            _hiddenObjectsViewFactory = hiddenObjectsViewFactory;
            _hiddenObjectsUnitsFactory = hiddenObjectsUnitsFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
            _hiddenObjectsPathResolver = hiddenObjectsPathResolver;
            _hiddenObjectsDataProvider = hiddenObjectsDataProvider;
            _hiddenObjectsDataUpdater = hiddenObjectsDataUpdater;
            _hiddenObjectsSagaAnimator = hiddenObjectsSagaAnimator;
            _hiddenObjectsEventAggregator = hiddenObjectsEventAggregator;
            _openStoreCommand = openStoreCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _showPopupCommand = showPopupCommand;
            _musicCoordinator = musicCoordinator;
            _hiddenObjectsAnalytics = hiddenObjectsAnalytics;
            _soundSettings = soundSettings;
        }

        protected override Task<IOperationResult<GetSagaModel>> LoadDataAsync()
        {
            // The saga response arrives wrapped in a save-up model; ProcessApiCallAsync unwraps
            // it, and an expired or failed response yields a result without data.
            return ProcessApiCallAsync(_hiddenObjectsCommunicationService.GetSagaAsync(_parameters.Id, ViewContext, StopToken));
        }

        protected override async Task<IOperationResult<IHiddenObjectsSagaPopupView>> CreateViewAsync()
        {
            // Uses the theme id from the loaded game data rather than the id in _parameters.
            var result = await _hiddenObjectsViewFactory.CreateSagaPopupViewAsync(Data.GameData.ThemeId, ViewContext, StopToken);
            // A cancelled view creation also asks the host to close the game; the result is still
            // returned so the caller sees the cancellation.
            if (result.IsCancelled)
                RequestCloseGame();

            return result;
        }

        protected override Task OnViewCreatedAsync()
        {
            // Must exist before the shown callback starts the teaser, which calls Regenerate on
            // it.
            _teaserTokenGenerator = new CancellationTokenGenerator();
            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(PopupView.BackgroundMusicPlayback);
            _cardsUnit = _hiddenObjectsUnitsFactory.CreateSagaCardsUnit(PopupView, Data);
            
            // Every subscription made here is removed in OnViewDisposing; a handler added here
            // without its removal there would keep firing on a disposed view.
            _cardsUnit.ShowLevelRequested += OnShowLevelRequested;
            _cardsUnit.LastLevelReached += OnLastLevelReached;
            _hiddenObjectsDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;
            _hiddenObjectsDataProvider.HintsBalanceUpdated += OnHintsBalanceUpdated;

            PopupView.HintsComponent.Clicked += OnHintsClicked;
            PopupView.SymbolsClicked += OnSymbolsClicked;
            PopupView.RulesClicked += OnRulesClicked;
            PopupView.EasterEggClicked += OnEasterEggClicked;
            
            // Initial balances are set without animation; later changes arrive through the
            // balance-updated events wired above.
            PopupView.SetSymbolsBalance(_hiddenObjectsDataProvider.SymbolsBalance);
            PopupView.HintsComponent.SetBalance(_hiddenObjectsDataProvider.HintsBalance);
            // RunSagaCompleteFlowAsync replaces this threshold when the next saga is loaded.
            PopupView.HintsComponent.SetBalanceBottomThreshold(Data.HintsWidget.BalanceBottomThreshold);
            PopupView.SetTitle(Data.Saga.Title);
            // Called after both card events are attached.
            _cardsUnit.Initialize();

            // Fills the saga-completion rewards component from the saga model, or hides it, and
            // view creation finishes when this task does.
            return _setupRewardsComponentCommand.ExecuteOrHideAsync(PopupView.CompleteRewardsComponent, Data.Saga.CompleteRewardViews, StopToken);
        }

        protected override Task ShowViewAsync()
        {
            // A new behaviour is built for each popup; its shown callback starts the opening
            // sequence only after the popup is on screen.
            var showingBehavior = _showingBehaviorFactoryResolver()
                .WithShownCallback(OnViewShownAsync)
                .Setup(HiddenObjectsViewUtils.SetupFullscreenPopupShowingBehavior)
                .Create();

            // The saga popup itself has no overlay of its own, unlike the child popups below.
            return _showPopupCommand.ShowPopupAsync<Unit>(PopupView, ViewContext, StopToken, showingBehavior);
        }

        protected override async Task OnViewClosedAsync()
        {
            // Tells the server the saga is closed; only a completed response forwards its features
            // with the close request, and a dead controller stops here.
            var result = await ProcessApiCallAsync(_hiddenObjectsCommunicationService.CloseSagaAsync(_parameters.Id, StopToken));
            if (IsControllerDead)
                return;
            
            if (result.IsCompleted)
                RequestCloseGame(result.Result);
        }

        protected override void OnViewDisposing()
        {
            // Undoes each subscription from OnViewCreatedAsync before the card unit is disposed,
            // so no handler runs against a disposed unit or view.
            _hiddenObjectsDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
            _hiddenObjectsDataProvider.HintsBalanceUpdated -= OnHintsBalanceUpdated;
            
            PopupView.HintsComponent.Clicked -= OnHintsClicked;
            PopupView.SymbolsClicked -= OnSymbolsClicked;
            PopupView.RulesClicked -= OnRulesClicked;
            PopupView.EasterEggClicked -= OnEasterEggClicked;
            
            _cardsUnit.ShowLevelRequested -= OnShowLevelRequested;
            _cardsUnit.LastLevelReached -= OnLastLevelReached;
            _cardsUnit.Dispose();
            
            // Releases the music registration and ends any running teaser token.
            _musicPlaybackRegistration.Dispose();
            _teaserTokenGenerator.Dispose();
        }

        private Task OnViewShownAsync()
        {
            // Reports the open with the source given in the parameters, before any opening step
            // runs.
            _hiddenObjectsAnalytics.ReportOpenGame(_parameters.Source);
            
            // Steps run in order and conditional steps are skipped when their flag is false. The
            // teaser is started and not awaited, so it keeps looping beside later steps. The intro
            // is wrapped in the popup fade with controls blocked only when a narrative or tutorial
            // exists. Example: Refund null, ShowSoundPopup false, NarrativeOpenSaga null,
            // ShowTutorial true runs features, starts the teaser, shows the fade, blocks controls,
            // runs the tutorial, unblocks controls and ends the fade.
            return new Flow(StopToken)
                .WithTask(
                    () => ShowFeaturesAsync(Data.FeaturesOpen)
                )
                .WithTask(
                    () => RefundAsync(Data.Refund),
                    Data.Refund != null
                )
                .WithVoid(() => ShowHintsTeaserAsync(Data.HintsWidget).AvoidUnobserved())
                .WithTask(ShowBetterWithSoundsPopupAsync, Data.ShowSoundPopup)
                .WithTask(
                    () => Using.WrapAsync(() => PopupView.ShowFadeAsync(), () => new Flow(StopToken, "ShowIntroAsync")
                        .WithVoid(PopupView.BlockControls)
                        .WithTask(
                            () => ShowNarrativeAsync(Data.NarrativeOpenSaga),
                            Data.NarrativeOpenSaga != null
                        )
                        .WithTask(
                            ShowTutorialAsync,
                            Data.ShowTutorial
                        )
                        .WithVoid(PopupView.UnblockControls)
                        .Run()
                    ),
                    Data.NarrativeOpenSaga != null 
                    || Data.ShowTutorial
                )
                .Run();
        }

        /// <summary>
        /// Enables both music and sound; it is only called after the player accepts the
        /// better-with-sounds popup.
        /// </summary>
        private void TurnOnSounds()
        {
            _soundSettings.MusicEnabled.Value = true;
            _soundSettings.SoundEnabled.Value = true;
        }
        
        /// <summary>
        /// A decrease is shown at once while an increase is animated: 10 to 7 sets 7 immediately, 7
        /// to 12 animates from 7 to 12. Being async void, any exception from the animation is not
        /// returned to the event source.
        /// </summary>
        private async void OnSymbolsBalanceUpdated(int oldValue, int newValue)
        {
            if (oldValue > newValue)
            {
                PopupView.SetSymbolsBalance(newValue);
                return;
            }
            
            await PopupView.UpdateSymbolsBalanceAsync(oldValue, newValue, StopToken);
        }

        /// <summary>
        /// Unlike symbols, hints changes are animated in both directions.
        /// </summary>
        private async void OnHintsBalanceUpdated(int oldValue, int newValue)
        {
            await PopupView.HintsComponent.UpdateBalanceAsync(oldValue, newValue, StopToken);
        }

        private async void OnHintsClicked()
        {
            IOperationResult<FeatureModel[]> result;
            // The spinner overlay covers only the purchase call; returning on a dead controller
            // still disposes it through the using block.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                result = await ProcessApiCallAsync(_hiddenObjectsCommunicationService.BuyHintsAsync(_parameters.Id, StopToken));
                if (IsControllerDead)
                    return;
            }

            // Features are shown after the overlay is gone; failures were already handled inside
            // ProcessApiCallAsync.
            if (result.IsCompleted)
                await ShowFeaturesAsync(result.Result);
        }

        private async void OnSymbolsClicked()
        {
            IOperationResult<FeatureModel[]> result;
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // The symbols purchase is keyed by the game id, not the theme id used elsewhere.
                result = await ProcessApiCallAsync(_hiddenObjectsCommunicationService.BuyEventSymbolsAsync(Data.GameData.GameId, StopToken));
                if (IsControllerDead)
                    return;
            }

            // Any result that is not completed, or is completed with no features, opens the
            // Credits tab of the store instead.
            if (result.IsCompleted && !result.Result.IsNullOrEmpty())
            {
                await ShowFeaturesAsync(result.Result);
            }
            else
            {
                // The child context lives only as long as the store call.
                using var childViewContext = ViewContext.CreateChild();
                await _openStoreCommand.ExecuteAsync(this, StoreTab.Credits,
                    StoreOpeningContext.CreateWithoutContext(StoreSourceType.HiddenObjectsBalanceClicked),
                    childViewContext);
            }
        }

        /// <summary>
        /// Shows the theme's rules popup under a fade overlay held for the whole time the popup is
        /// open.
        /// </summary>
        private async void OnRulesClicked()
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.DefaultFadeOverlay))
            {
                var showingBehavior = _showingBehaviorFactoryResolver()
                    .Setup(HiddenObjectsViewUtils.SetupPopupShowingBehavior)
                    .Create();

                await _showPopupCommand.CreateAndShowPopupAsync<IHiddenObjectsRulesPopupView, Unit>(
                    _hiddenObjectsPathResolver.ResolveRulesPath(Data.GameData.ThemeId),
                    childViewContext, 
                    StopToken,
                    showingBehavior: showingBehavior);
            }
        }
        
        private async void OnEasterEggClicked()
        {
            using var childViewContext = ViewContext.CreateChild();
            // An invisible overlay blocks input while the easter-egg view loads and while it is
            // shown.
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                var creatingViewResult = await _hiddenObjectsViewFactory.CreateSagaEasterEggPopupViewAsync(
                    Data.GameData.ThemeId,
                    StopToken
                );

                // If creation was cancelled or the controller died meanwhile, a view that was
                // created anyway is disposed before returning.
                if (creatingViewResult.IsCancelled || IsControllerDead)
                {
                    creatingViewResult.DisposeIfCompleted();
                    return;
                }

                // The view is disposed when the popup has finished showing.
                using var popupView = creatingViewResult.Result;
                var showingBehavior = _showingBehaviorFactoryResolver()
                    .Setup(HiddenObjectsViewUtils.SetupPopupShowingBehavior)
                    .Create();

                await _showPopupCommand.ShowPopupAsync(
                    popupView,
                    childViewContext,
                    StopToken,
                    showingBehavior
                );
            }
        }

        private async void OnShowLevelRequested(int levelNumber)
        {
            // The hints teaser is cancelled before the level opens so its tooltip loop stops, then
            // other listeners are told through the aggregator.
            _teaserTokenGenerator.CancelToken();
            _hiddenObjectsEventAggregator.ShowLevelRequested.Raise();
            await ShowLevelAsync(levelNumber);
        }

        private void OnLastLevelReached()
        {
            // Reaching the last level hides the completion rewards component.
            PopupView.CompleteRewardsComponent.Hide(true);
        }

        /// <summary>
        /// Shows the refund popup, then adds refund.Amount to the local symbol balance; the symbols
        /// are added even when the popup view was not created, but not when the controller died
        /// while it was shown.
        /// </summary>
        private async Task RefundAsync(RefundModel refund)
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var creatingViewResult = await _hiddenObjectsViewFactory.CreateRefundPopupViewAsync(Data.GameData.ThemeId, refund.Amount, childViewContext, StopToken);
                if (creatingViewResult.IsCompleted)
                {
                    using var view = creatingViewResult.Result;
                    var showingBehavior = _showingBehaviorFactoryResolver()
                        .Setup(HiddenObjectsViewUtils.SetupPopupShowingBehavior)
                        .Setup(b =>
                        {
                            // Clearing both scale flags shows the refund popup without the overlay
                            // and content scale animations.
                            b.ShowOptions &= ~ShowingBehaviorOptions.ShowOverlayScale;
                            b.ShowOptions &= ~ShowingBehaviorOptions.ShowContentScale;
                        })
                        .Create();

                    await _showPopupCommand.ShowPopupAsync(view, childViewContext,
                        StopToken, showingBehavior);
                    if (IsControllerDead)
                        return;
                }
                
                // Example: an Amount of 50 adds 50 symbols, which the balance provider reports as
                // an increase from the old value.
                _hiddenObjectsDataUpdater.AddSymbols(refund.Amount);
            }
        }

        private async Task ShowLevelAsync(int levelNumber)
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                // The saga appearance animation is passed as a delegate, so it runs only when the
                // level controller invokes it, and the level controller owns the returned
                // disposable.
                Func<Task<IAsyncDisposable>> levelShownOperation = () => _hiddenObjectsSagaAnimator.AnimateLevelAppearanceAsync(PopupView, levelNumber, StopToken);

                // The tutorial flag is read here before it is cleared below, so only the first
                // level after opening can run the tutorial.
                var levelParameters = new HiddenObjectsLevelController.Parameters(
                    _parameters.Id,
                    levelNumber, 
                    Data.ShowTutorial, 
                    levelShownOperation);
                
                var levelOperationResult = await _createControllerCommand.CreateAndAddControllerAsync<HiddenObjectsLevelController, HiddenObjectsLevelController.Parameters, HiddenObjectsLevelController.Output>(
                    this,
                    levelParameters,
                    viewContext: childViewContext);
                
                // A cancelled level or dead controller stops here without clearing the tutorial
                // and sound flags.
                if (IsControllerDead || levelOperationResult.IsCancelled)
                    return;

                // Any finished level clears these flags so neither the tutorial nor the sound
                // prompt appears again.
                Data.ShowTutorial = false;
                Data.ShowSoundPopup = false;

                var levelResult = levelOperationResult.Result;
                if (levelResult.IsComplete)
                {
                    // CompletedParts is a flags value. None refreshes the active card. Level
                    // unlocks the next card and allows the post-unlock narrative. Saga runs the
                    // saga-complete flow. Hints tooltips always run last. Example: Level and Saga
                    // set with a narrative unlocks the next card, plays the narrative under the
                    // fade, shows the saga-complete popup, then the tooltips.
                    var isLevelCompleted = levelResult.CompletedParts.HasFlag(CompletedParts.Level);
                    await new Flow(StopToken)
                        .WithTask(
                            () => _cardsUnit.UpdateActiveLevelAsync(levelResult.NewLevelCard, StopToken),
                            levelResult.CompletedParts == CompletedParts.None
                        )
                        .WithTask(
                            () => _cardsUnit.CompleteActiveAndUnlockNextAsync(StopToken),
                            isLevelCompleted
                        )
                        .WithTask(
                            () => Using.WrapAsync(() => PopupView.ShowFadeAsync(), () => ShowNarrativeAsync(levelResult.NarrativeAfterLevelUnlock)),
                            levelResult.NarrativeAfterLevelUnlock != null && isLevelCompleted
                        )
                        .WithTask(
                            () => RunSagaCompleteFlowAsync(levelResult.NewSaga, levelResult.HintsWidgetModel),
                            levelResult.CompletedParts.HasFlag(CompletedParts.Saga)
                        )
                        .WithTask(() => ShowHintsTooltipsAsync(levelResult.FreeHintsAmount, levelResult.HintsWidgetModel))
                        .Run();
                    return;
                }
                
                // An unfinished level with out-of-balance features shows them; with none, the
                // no-balance tooltip appears on the card whose Number equals levelNumber, and
                // First throws if no such card exists.
                if (!levelResult.OutOfBalanceFeatures.IsNullOrEmpty())
                {
                    await ShowFeaturesAsync(levelResult.OutOfBalanceFeatures);
                    return;
                }

                await PopupView.CardsComponent.TableModel.Items
                    .First(it => it.Number == levelNumber)
                    .RequestShowNoBalanceTooltipAsync(StopToken);
            }
        }

        /// <summary>
        /// Shows the saga-complete popup, then swaps the screen over to the next saga: new title,
        /// hints threshold, card levels and completion rewards.
        /// </summary>
        private async Task RunSagaCompleteFlowAsync(SagaModel sagaModel, HintsWidgetModel hintsWidgetModel)
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                var creatingViewResult = await _hiddenObjectsViewFactory.CreateSagaCompletePopupViewAsync(Data.GameData.ThemeId, childViewContext, StopToken);
                if (IsControllerDead)
                    return;

                // A cancelled popup creation asks for the game to close, because the screen cannot
                // move on to the next saga without it.
                if (creatingViewResult.IsCancelled)
                {
                    RequestCloseGame();
                    return;
                }
                
                using var sagaCompletePopupView = creatingViewResult.Result;
                var showingBehavior = _showingBehaviorFactoryResolver()
                    .Setup(HiddenObjectsViewUtils.SetupPopupShowingBehavior)
                    .Setup(b =>
                    {
                        // Adds content scaling on show and delays the overlay scale on hide, on
                        // top of the default popup behaviour.
                        b.ShowOptions |= ShowingBehaviorOptions.ShowContentScale;
                        b.HideOptions |= ShowingBehaviorOptions.DelayHidingOverlayScale;
                    })
                    .Create();

                await _showPopupCommand.ShowPopupAsync(sagaCompletePopupView, childViewContext, StopToken, showingBehavior);
                if (IsControllerDead)
                    return;

                // These updates run only after the popup has closed, so the player sees the new
                // saga revealed behind it.
                PopupView.SetTitle(sagaModel.Title);
                PopupView.HintsComponent.SetBalanceBottomThreshold(hintsWidgetModel.BalanceBottomThreshold);
                _cardsUnit.Update(sagaModel.Levels);
                await _setupRewardsComponentCommand.ExecuteOrHideAsync(
                    PopupView.CompleteRewardsComponent, sagaModel.CompleteRewardViews, StopToken
                );
            }
        }

        private async Task ShowHintsTooltipsAsync(int freeHintsAmount, HintsWidgetModel hintsWidgetModel)
        {
            // Example: 3 free hints adds 3 locally, shows the free-hints tooltip, then starts the
            // teaser with its first tooltip delayed; 0 starts the teaser at once if the balance is
            // at or below its threshold.
            if (freeHintsAmount > 0)
            {
                _hiddenObjectsDataUpdater.AddHints(freeHintsAmount);
                
                await PopupView.HintsComponent.FreeHintsTooltipComponent.ShowAsync(StopToken);
                if (IsControllerDead)
                    return;
            }

            // The teaser is started without being awaited so the level flow can finish while it
            // loops.
            ShowHintsTeaserAsync(hintsWidgetModel, showImmediately: freeHintsAmount <= 0).AvoidUnobserved();
        }

        private async Task ShowHintsTeaserAsync(HintsWidgetModel hintsWidgetModel, bool showImmediately = true)
        {
            // A saga without a teaser threshold has no teaser.
            if (hintsWidgetModel.TeaserBottomThreshold is not { } hintsTeaserBottomThreshold)
                return;
            
            // The token comes from the generator together with StopToken, so either closing the
            // controller or a level request ends this run.
            var teaserToken = _teaserTokenGenerator.Regenerate(StopToken);

            // With showImmediately the tooltip appears at once when the balance is already at or
            // below the threshold; otherwise the first showing waits for the delay.
            if (showImmediately && _hiddenObjectsDataProvider.HintsBalance <= hintsTeaserBottomThreshold)
            {
                await PopupView.HintsComponent.TeaserTooltipComponent.ShowAsync(teaserToken);
                if (IsControllerDead)
                    return;
            }

            // One teaser cycle: wait TeaserDelayMs on the hints frame pulse, then show the
            // tooltip, both under the teaser token.
            var teaserFlow = new Flow(teaserToken)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(hintsWidgetModel.TeaserDelayMs, PopupView.HintsComponent.FramePulse, teaserToken))
                .WithTask(() => PopupView.HintsComponent.TeaserTooltipComponent.ShowAsync(teaserToken));
                
            // Repeats while the balance stays at or below the threshold and the token is not
            // cancelled. Example: threshold 2, balance 1, delay 5000 shows the tooltip every 5000
            // ms until the balance reaches 3 or a level is requested.
            while (_hiddenObjectsDataProvider.HintsBalance <= hintsTeaserBottomThreshold)
            {
                await teaserFlow.Run();
                if (teaserToken.IsCancellationRequested) break;
            }
        }

        /// <summary>
        /// Runs a child narrative controller for the given resource, with input blocked by an
        /// invisible overlay until it finishes.
        /// </summary>
        private async Task ShowNarrativeAsync(NarrativeModel narrative)
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                var narrativeParameters = new HiddenObjectsNarrativeController.Parameters(
                    Data.GameData.ThemeId,
                    narrative.ResourceId
                );

                await _createControllerCommand.CreateAndAddControllerAsync<HiddenObjectsNarrativeController, HiddenObjectsNarrativeController.Parameters, Unit>(
                    this,
                    narrativeParameters,
                    viewContext: childViewContext);   
            }
        }

        private async Task ShowTutorialAsync()
        {
            using var childViewContext = ViewContext.CreateChild();
            // The tutorial gets the saga popup view and is attached to its content; unlike the
            // other child flows, no overlay is shown around it.
            var tutorialParameters = new HiddenObjectsTutorialSagaController.Parameters(Data.GameData.ThemeId, PopupView);

            await _createControllerCommand.CreateAndAddControllerAsync<HiddenObjectsTutorialSagaController, HiddenObjectsTutorialSagaController.Parameters, Unit>(
                this,
                tutorialParameters,
                attachPoint: PopupView.Content,
                viewContext: childViewContext);
        }
        
        private async Task ShowBetterWithSoundsPopupAsync()
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.DefaultFadeOverlay))
            {
                var showingBehavior = _showingBehaviorFactoryResolver()
                    .Setup(HiddenObjectsViewUtils.SetupPopupShowingBehavior)
                    .Create();

                // The popup returns true when the player accepts; declining or a cancelled popup
                // leaves the sound settings unchanged.
                var result = await _showPopupCommand.CreateAndShowPopupAsync<IHiddenObjectsBetterWithSoundsPopupView, bool>(
                    _hiddenObjectsPathResolver.ResolveBetterWithSoundsPath(Data.GameData.ThemeId),
                    childViewContext, 
                    StopToken,
                    showingBehavior: showingBehavior);
                if (result.IsCompleted && result.Result)
                    TurnOnSounds();
            }
        }
        
        /// <summary>
        /// Unwraps a save-up response. Cancellation, expiry and missing data each return a result
        /// without data. Expiry requests a game close with the failed features. Other missing data
        /// shows those features and then closes the popup, and PopupView may still be null when
        /// this runs from LoadDataAsync, hence the null check.
        /// </summary>
        private async Task<IOperationResult<T>> ProcessApiCallAsync<T>(
            Task<IOperationResult<SaveUpDataModel<T>>> getDataOperationTask)
        {
            var result = await getDataOperationTask;
            if (result.IsCancelled)
                return new OperationResult<T>();

            var data = result.Result;
            if (!data.HasData)
            {
                if (data.GameStatus == SaveUpGameStatus.Expired)
                {
                    RequestCloseGame(data.FailedData);
                    return new OperationResult<T>();
                }

                await ShowFeaturesAsync(data.FailedData);
                // If showing the features ended the controller, the popup is not closed again
                // here.
                if (IsControllerDead)
                    return new OperationResult<T>();
                
                PopupView?.DoClose(Unit.Nothing);
                return new OperationResult<T>();
            }

            return new OperationResult<T>(data.Data);
        }

        private Task ShowFeaturesAsync(FeatureModel[] features)
        {
            // Features are shown through the shared save-up helper with the triggering system, for
            // every caller in this controller.
            return SaveUpFeaturesUtils.ShowFeaturesAsync(this, _featuredTriggeringSystem, features);
        }
        
        private void RequestCloseGame(FeatureModel[] features = null)
        {
            // The close request bubbles up with optional features and is only dispatched while the
            // controller is alive; the default of null sends none.
            if (IsControllerAlive)
                DispatchBubblingEvent(new HiddenObjectsRequestCloseEvent(features));
        }
    }
}
