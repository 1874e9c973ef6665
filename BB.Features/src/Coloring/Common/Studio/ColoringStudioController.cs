/*
 * Runs one coloring studio session as a controller that ends with a result. OnStart drives a
 * cancellable flow: load studio data from the server, load the config and build the popup, fill
 * the active page with drawing views, then show the popup while extra steps run. Those steps
 * report opening, trigger open features, and may start the tutorial or open the editor. Most later
 * work starts from popup events and goes through ShowEditorAsync and the page-update helpers,
 * which keep _studioContext and the view in step. After the popup closes, the flow reports the
 * close, fetches close features and bubbles a ColoringRequestCloseEvent; the controller then
 * completes with Unit.Nothing.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Coloring.Analytics;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Coloring.Common.Communication.Services;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.DrawingEditor;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.Event;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Studio.Components;
using BB.Features.Coloring.Common.Studio.Views;
using BB.Features.Coloring.Common.Tutorial;
using BB.Features.Coloring.Common.Utils;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Features.Rewards.Command;
using BB.Features.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Tutorial;
using BB.UnitOfWork;
using BB.UI.ShowingBehavior;
using BB.Utils;
using BB.Features.Store.Commands;
using BB.Features.Store.Models;
using BB.Features.Store.Impression;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Features.Coloring.Common.Studio
{
    internal class ColoringStudioController : ControllerWithResultBase
    {
        #region Nested types, constants and fields

        /// <summary>
        /// Startup arguments. ColoringId selects the studio data and is passed to the editor.
        /// Source is only used in the open-game analytics report. A PackId or a non-empty
        /// GalleryUserId makes the studio open the editor on the active drawing right after
        /// showing, unless the tutorial is due.
        /// </summary>
        public class Parameters
        {
            public readonly int ColoringId;
            public readonly SaveUpGameSource Source;
            public readonly int? PackId;
            public readonly string GalleryUserId;

            public Parameters(int coloringId, SaveUpGameSource source, int? packId = null, string galleryUserId = null)
            {
                ColoringId = coloringId;
                Source = source;
                PackId = packId;
                GalleryUserId = galleryUserId;
            }
        }

        private readonly Parameters _parameters;
        private readonly IColoringCommunicationService _coloringCommunicationService;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IColoringViewFactory _coloringViewFactory;
        private readonly IColoringDataContext _coloringDataContext;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IColoringPathResolver _coloringPathResolver;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IColoringAnalytics _coloringAnalytics;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Linked to StopToken in OnStart, so it is cancelled when the controller stops. Step
        /// methods also cancel it themselves when loading fails, which ends the startup flow built
        /// with its token.
        /// </summary>
        private CancellationTokenSource _flowTokenSource;
        private ColoringStudioConfig _studioConfig;
        private IColoringStudioPopupView _studioPopupView;
        private ColoringStudioContext _studioContext;
        /// <summary>
        /// Feature lists from the studio data. Any of them may be null or empty; each use checks
        /// with IsNullOrEmpty first, and an empty donation list also hides the donation button.
        /// </summary>
        private FeatureModel[] _featuresAddColoringItem, _featuresOpenStudio, _featuresDonation;
        /// <summary>
        /// Read from the studio data. When true, controls stay blocked until
        /// SaveUpTutorialStartedEvent arrives, and the automatic editor opening is skipped.
        /// </summary>
        private bool _shouldShowTutorial;

        // Registration
        private IMusicPlaybackRegistration _musicPlaybackRegistration;

        #endregion


        #region Constructors

        public ColoringStudioController(
            Parameters parameters,
            IColoringCommunicationService coloringCommunicationService,
            IResourceConfigLoader resourceConfigLoader,
            IColoringViewFactory coloringViewFactory,
            IColoringDataContext coloringDataContext,
            IErrorHandler errorHandler,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory,
            IColoringPathResolver coloringPathResolver,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            ICreateControllerCommand createControllerCommand,
            IRewardsHandler rewardsHandler,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IOpenStoreCommand openStoreCommand,
            IFeedpostSharingCommand feedpostSharingCommand,
            IColoringAnalytics coloringAnalytics,
            IMusicCoordinator musicCoordinator,
            AuthenticatedSession authenticatedSession)
        {
            _parameters = parameters;
            _coloringCommunicationService = coloringCommunicationService;
            _resourceConfigLoader = resourceConfigLoader;
            _coloringViewFactory = coloringViewFactory;
            _coloringDataContext = coloringDataContext;
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _coloringPathResolver = coloringPathResolver;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _createControllerCommand = createControllerCommand;
            _rewardsHandler = rewardsHandler;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _openStoreCommand = openStoreCommand;
            _feedpostSharingCommand = feedpostSharingCommand;
            _coloringAnalytics = coloringAnalytics;
            _musicCoordinator = musicCoordinator;
            _authenticatedSession = authenticatedSession;
        }

        #endregion


        #region Properties

        public override bool HasFastInitialization => true;

        /// <summary>
        /// DrawingComponents is keyed by drawing order number, not by list position, so this reads
        /// the grid slot of the active drawing. It is only valid after both the popup view and the
        /// studio context exist.
        /// </summary>
        private IColoringDrawingPreviewButtonComponent ActiveDrawingComponent =>
            _studioPopupView.DrawingComponents[_studioContext.ActiveDrawingOrderNumber];

        #endregion


        #region Common Controller methods

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void: the controller's lifecycle does not await this. Completion is signalled only
        /// by Complete at the end, after the whole flow, popup close and close-feature step
        /// included, has run.
        /// </summary>
        protected override async void OnStart()
        {
            _flowTokenSource =
                CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            // The spinner overlay lasts for the whole flow, the time the popup is on screen
            // included, because ShowMinigamePopupViewAsync returns only when the popup task ends.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                await new Flow(_flowTokenSource.Token, nameof(ColoringStudioController))
                    .WithTask(LoadStudioDataAsync, nameof(LoadStudioDataAsync))
                    .WithTask(CreateMinigamePopupViewAsync, nameof(CreateMinigamePopupViewAsync))
                    .WithTask(() => CreateDrawingsPanelAsync(_studioContext.ActivePageNumber), nameof(CreateDrawingsPanelAsync))
                    .WithTask(ShowMinigamePopupViewAsync, nameof(ShowMinigamePopupViewAsync))
                    .WithVoid(_coloringAnalytics.ReportCloseGame)
                    .WithTask(TriggerCloseFeaturesAsync)
                    .Run();

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // The view and all these subscriptions are created together in
            // CreateMinigamePopupViewAsync. A null view means none were made, so there is nothing
            // to detach or dispose.
            if (_studioPopupView != null)
            {
                _coloringDataContext.ColoringItemBalanceChanged -= OnColoringItemBalanceChanged;
                _coloringDataContext.EventRewardModelsChanged -= OnEventRewardModelsChanged;
                _studioPopupView.SelectedDrawingComponent.GoToEditorButtonClicked -= OnGoToEditorButtonClicked;
                _studioPopupView.BonusDrawingComponent.Clicked -= OnBonusDrawingComponentClicked;
                _studioPopupView.RulesButtonClicked -= OnRulesButtonClicked;
                _studioPopupView.DrawingClicked -= OnDrawingClicked;
                _studioPopupView.DrawingDoubleClicked -= OnDrawingDoubleClicked;
                _studioPopupView.TabClicked -= OnTabClicked;
                _studioPopupView.ColoringItemBalanceButtonClicked -= OnColoringItemBalanceButtonClicked;
                _studioPopupView.DonationButtonClicked -= OnDonationButtonClicked;

                // The music registration is made only after the view is assigned, so under this
                // null check it exists as well.
                _musicPlaybackRegistration.Dispose();
                _studioPopupView.Dispose();
            }

            _flowTokenSource.Dispose();
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The tutorial unblocks the controls it needs itself; they were blocked at popup
            // creation when _shouldShowTutorial was true.
            if (e is SaveUpTutorialStartedEvent)
            {
                _studioPopupView.BlockControls(false);
                return true;
            }

            return base.HandleEvent(e);
        }

        #endregion


        #region Helper methods

        private async Task LoadStudioDataAsync()
        {
            // StopToken is passed rather than the flow token: a stopped controller cancels the
            // request, but a cancel made by a flow step does not.
            var operationResult = await ProcessApiCallAsync(
                _coloringCommunicationService.GetStudioDataAsync(_parameters.ColoringId, ViewContext, StopToken)
            );
            // A cancelled result covers both a stopped controller and a failed call. In the second
            // case the flow token is cancelled so later steps never read a null _studioContext.
            if (operationResult.IsCancelled)
            {
                if (IsControllerDead)
                    return;

                _flowTokenSource.Cancel();
                return;
            }

            var studioDataModel = operationResult.Result;
            // Every later step reads pages, drawings, the bonus drawing and the active selection
            // through this context.
            _studioContext = new ColoringStudioContext(studioDataModel.Studio);
            _featuresAddColoringItem = studioDataModel.FeaturesAddColoringItem;
            _featuresOpenStudio = studioDataModel.FeaturesStudioOpen;
            _featuresDonation = studioDataModel.FeaturesDonation;
            _shouldShowTutorial = studioDataModel.Studio.ShouldShowTutorial;
        }

        private async Task CreateMinigamePopupViewAsync()
        {
            // Falls back to ColoringStudioConfig.Default when the theme's config can't be loaded,
            // so _studioConfig is not null after this point unless the controller is dead.
            _studioConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(
                _coloringPathResolver.ResolveStudioConfigPath(_coloringDataContext.ThemeId),
                ColoringStudioConfig.Default,
                StopToken
            );
            if (IsControllerDead)
                return;
            
            var operationResult = await _coloringViewFactory.CreateStudioPopupViewAsync(
                _coloringDataContext.ThemeId,
                _coloringDataContext.EventRewardModels,
                _studioContext.BonusDrawing,
                StopToken
            );
            // On failure, the error popup is shown first and the flow is cancelled only after it
            // closes. Each await is followed by a dead-controller check, because the controller
            // can stop during any await.
            if (operationResult.IsCancelled)
            {
                if (IsControllerDead)
                    return;

                await LogAndShowResourcesLoadErrorPopupAsync(
                    "Studio popup was not created."
                );
                if (IsControllerDead)
                    return;

                _flowTokenSource.Cancel();
                return;
            }

            _studioPopupView = operationResult.Result;
            // The double-click interval comes from the config, which is why the config is loaded
            // before the view is set up.
            _studioPopupView.SetupDoubleClick(_studioConfig.DoubleClickIntervalMs);
            _studioPopupView.SetColoringItems(_coloringDataContext.ColoringItemBalance);
            // The balance button is switched on only for a positive balance: 0 turns it off, 3
            // turns it on. OnColoringItemBalanceChanged keeps the same rule.
            _studioPopupView.SwitchBalanceButton(_coloringDataContext.ColoringItemBalance > 0);
            _studioPopupView.SetProgress(_coloringDataContext.StudioProgress);
            _studioPopupView.SetupDonationButton(!_featuresDonation.IsNullOrEmpty());
            // Blocks input while the tutorial is due; HandleEvent unblocks it when the tutorial
            // starts.
            _studioPopupView.BlockControls(_shouldShowTutorial);
            // TabComponents is keyed by page number; only the tab of the active page is marked
            // selected.
            _studioPopupView.TabComponents.ForEach(
                t => t.Value.SetSelected(t.Key == _studioContext.ActivePageNumber)
            );

            // Every handler attached here must have its match in OnStop, or it would stay attached
            // after the controller stops.
            _studioPopupView.SelectedDrawingComponent
                .GoToEditorButtonClicked += OnGoToEditorButtonClicked;
            _studioPopupView.BonusDrawingComponent.Clicked +=
                OnBonusDrawingComponentClicked;
            _studioPopupView.RulesButtonClicked += OnRulesButtonClicked;
            _studioPopupView.DrawingClicked += OnDrawingClicked;
            _studioPopupView.DrawingDoubleClicked += OnDrawingDoubleClicked;
            _studioPopupView.TabClicked += OnTabClicked;
            _studioPopupView.ColoringItemBalanceButtonClicked +=
                OnColoringItemBalanceButtonClicked;
            _studioPopupView.DonationButtonClicked += OnDonationButtonClicked;
            _coloringDataContext.ColoringItemBalanceChanged += OnColoringItemBalanceChanged;
            _coloringDataContext.EventRewardModelsChanged += OnEventRewardModelsChanged;
            _musicPlaybackRegistration =
                _musicCoordinator.RegisterPlayback(_studioPopupView.SoundPlayer.BackgroundMusicPlayback);
        }

        /// <summary>
        /// The popup show task is started first and awaited as the last step, so the steps in
        /// between run while the popup is up and this method returns only when that task ends.
        /// </summary>
        private Task ShowMinigamePopupViewAsync()
        {
            var showingBehavior = ShowingBehaviors.DefaultNoTapOutside;
            // Hardware back is blocked on top of the no-tap-outside default, so the studio can't
            // be dismissed from outside its own controls.
            showingBehavior.ShowOptions |= ShowingBehaviorOptions.BlockHardwareBack;

            var showPopupTask = _showPopupCommand.ShowPopupAsync(
                _studioPopupView, ViewContext, StopToken, showingBehavior
            );

            return new Flow(StopToken, $"{nameof(ColoringStudioController)}.{nameof(ShowMinigamePopupViewAsync)}")
                .WithTask(_studioPopupView.WaitUntilShowedAsync)
                .WithTask(OnPopupShownAsync)
                .WithTask(ShowTutorialAsync, _shouldShowTutorial)
                .WithTask(() => ShowEditorAsync(_studioContext.GetActiveDrawing().Id, _parameters.PackId, _parameters.GalleryUserId), !_shouldShowTutorial && (!string.IsNullOrEmpty(_parameters.GalleryUserId) || _parameters.PackId.HasValue))
                .WithTask(() => showPopupTask)
                .Run();
        }

        /// <summary>
        /// Builds views for one page: a separate view for the selected-drawing panel plus one view
        /// per page drawing. A page of 4 drawings makes 5 views. The optional animationTask lets a
        /// page flip run at the same time as the loading.
        /// </summary>
        private async Task CreateDrawingsPanelAsync(int pageNumber, Task animationTask = null)
        {
            var drawingModels = _studioContext.GetPageDrawings(pageNumber);
            var selectedDrawingModel = _studioContext.GetActiveDrawing(pageNumber);
            
            var createDrawingsTask = TransactionsFacade.CreateAllOrDisposeAsync(
                StopToken,
                () => CreateDrawingAsync(selectedDrawingModel),
                drawingModels
                    .Select(CreateDrawingAsync)
                    .WrapTasksWithFunc()
            );
            
            // The flip animation is awaited along with the view creation, so the panel is not set
            // up in the middle of a flip.
            await Task.WhenAll(createDrawingsTask, animationTask ?? Task.CompletedTask);
            if (createDrawingsTask.Result.IsCancelled)
            {
                if (IsControllerDead)
                    return;

                await LogAndShowResourcesLoadErrorPopupAsync(
                    "Some(one) of drawing views was not created."
                );
                if (IsControllerDead)
                    return;

                _flowTokenSource.Cancel();
                return;
            }

            var (selectedDrawingView, drawingViews) = createDrawingsTask.Result.Result;
            // The views were created but no component owns them yet, so they are disposed here
            // when the controller has stopped.
            if (IsControllerDead)
            {
                selectedDrawingView.Dispose();
                drawingViews.ForEach(d => d.Dispose());
                return;
            }

            // drawingViews[i] was made from drawingModels[i], so index i pairs each view with its
            // model, and the model's OrderNumber picks the grid slot.
            drawingModels.ForEach(
                (dm, i) => _studioPopupView.DrawingComponents[dm.OrderNumber].SetupDrawing(dm, drawingViews[i])
            );

            await SetupSelectedDrawingAsync(selectedDrawingModel, selectedDrawingView);
        }

        /// <summary>
        /// These handlers are async void event targets, so any error in ShowEditorAsync is not
        /// returned to the view that raised the event.
        /// </summary>
        private async void OnGoToEditorButtonClicked()
        {
            await ShowEditorAsync(_studioContext.GetActiveDrawing().Id);
        }

        private async void OnBonusDrawingComponentClicked()
        {
            await ShowEditorAsync(drawingId: _studioContext.BonusDrawing.Id,
                isBonusDrawing: true);
        }

        private async void OnRulesButtonClicked()
        {
            // A child view context and fade overlay last only while the rules popup is shown; its
            // path depends on the current theme.
            using (var childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.DefaultFadeOverlay))
                await _showPopupCommand
                    .CreateAndShowPopupAsync<IColoringRulesPagePopupView, Unit>(
                        _coloringPathResolver.ResolveRulesPageViewPath(_coloringDataContext.ThemeId),
                        childViewContext,
                        StopToken,
                        null,
                        ColoringPopupShowingBehavior.Default
                    );
        }

        private async void OnDrawingClicked(int orderNumber)
        {
            // Clicking the drawing that is already active does nothing.
            if (_studioContext.ActiveDrawingOrderNumber != orderNumber)
            {
                // The invisible overlay blocks further clicks while the new view loads, so two
                // selections can't run at once.
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    var selectedDrawingModel =
                        _studioContext.GetDrawing(_studioContext.ActivePageNumber, orderNumber);
                    var createDrawingResult =
                        await CreateDrawingAsync(selectedDrawingModel);

                    // If creation is cancelled, nothing changes and the old drawing stays
                    // selected. The active number is updated only after the new drawing is set up.
                    if (createDrawingResult.IsCompleted)
                    {
                        var selectedDrawingView = createDrawingResult.Result;
                        if (IsControllerDead)
                        {
                            selectedDrawingView.Dispose();
                            return;
                        }

                        await SetupSelectedDrawingAsync(selectedDrawingModel, selectedDrawingView);
                        _studioContext.UpdateActiveDrawingNumber(orderNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Double-click opens the editor straight away, without changing the selection first, and
        /// is ignored on a locked page.
        /// </summary>
        private async void OnDrawingDoubleClicked(int orderNumber)
        {
            if (_studioContext.IsActivePageLocked)
                return;

            var drawingModel = _studioContext.GetDrawing(
                _studioContext.ActivePageNumber,
                orderNumber
            );
            await ShowEditorAsync(drawingModel.Id);
        }

        /// <summary>
        /// Analytics, the bonus drawing and open-studio features run only once the popup reports it
        /// is shown. The bonus component is revealed only when the studio has a bonus drawing.
        /// </summary>
        private Task OnPopupShownAsync()
        {
            _coloringAnalytics.ReportOpenGame(_parameters.Source);

            if (_studioContext.BonusDrawing != null)
                _studioPopupView.BonusDrawingComponent.ShowDrawing();

            return TriggerFeaturesAsync(_featuresOpenStudio);
        }

        /// <summary>
        /// The tutorial controller is a child of this controller, gets the popup view, and places
        /// its content inside the popup's Content.
        /// </summary>
        private async Task ShowTutorialAsync()
        {
            using var childViewContext = ViewContext.CreateChild();
            await _createControllerCommand.CreateAndAddControllerAsync<ColoringTutorialController, ColoringTutorialController.Parameters, Unit>(
                this,
                new ColoringTutorialController.Parameters(_studioPopupView),
                childViewContext: childViewContext,
                contentParent: _studioPopupView.Content
            );
        }

        /// <summary>
        /// Runs the editor as a child controller and then brings the studio up to date. Phase one,
        /// under a spinner and with the bonus animation paused, waits for the editor and builds new
        /// views. Phase two, under an invisible overlay, applies the editor's output.
        /// </summary>
        private async Task ShowEditorAsync(int drawingId, int? packId = null, string galleryUserId = null, bool isBonusDrawing = false)
        {
            using var childViewContext = ViewContext.CreateChild();
            ColoringDrawingModel drawingModel;
            IColoringDrawingView[] drawingViews;
            ColoringDrawingEditorController.Output output;
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (_studioPopupView.BonusDrawingComponent.DeactivateAnimation())
            {
                var parameters =
                    new ColoringDrawingEditorController.Parameters(_parameters.ColoringId, isBonusDrawing,
                            drawingId, packId, galleryUserId);
                // Awaits the whole editor session; the result holds the editor's Output once the
                // editor stops.
                var controllerStopResult = await _createControllerCommand
                    .CreateAndAddControllerAsync<ColoringDrawingEditorController, ColoringDrawingEditorController.Parameters, ColoringDrawingEditorController.Output>(
                        this,
                        parameters,
                        childViewContext: childViewContext
                    );
                if (IsControllerDead)
                    return;
                // A cancelled editor returns with nothing changed in the studio.
                if (controllerStopResult.IsCancelled)
                    return;

                output = controllerStopResult.Result;
                drawingModel = output.Drawing;
                // View count depends on the target: 1 for the bonus drawing (its component only),
                // 2 for a regular drawing (one for the grid slot, one for the selected panel).
                var createDrawingsTask = await TransactionsFacade.CreateAllOrDisposeAsync(
                    StopToken,
                    Enumerable.Range(0, isBonusDrawing ? 1 : 2).SelectArray(_ => CreateDrawingAsync(drawingModel))
                        .WrapTasksWithFunc()
                );
                if (createDrawingsTask.IsCancelled)
                {
                    if (IsControllerDead)
                        return;

                    await LogAndShowResourcesLoadErrorPopupAsync(
                        "Some(one) of drawing views was not created."
                    );

                    // Unlike the page panel, a failure here closes the studio popup instead of
                    // cancelling the flow.
                    ClosePopup();
                    return;
                }

                drawingViews = createDrawingsTask.Result;
                if (IsControllerDead)
                {
                    drawingViews.ForEach(d => d.Dispose());
                    return;
                }
            }

            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                // The context gets the edited drawing before any view update, so the completion
                // steps below read current data.
                _studioContext.UpdateDrawing(drawingModel);

                // The editor may hand back a new bonus drawing; a null output keeps the current
                // one.
                if (output.BonusDrawing != null)
                    _studioContext.BonusDrawing = output.BonusDrawing;

                if (!isBonusDrawing)
                {
                    // View 0 goes to the grid slot of the active drawing, and view 1 to the
                    // selected panel in the first flow step.
                    ActiveDrawingComponent
                        .SetupDrawing(drawingModel, drawingViews[0]);

                    // Completion stages run in order: drawing, then page, then studio. Each step
                    // is tied to its output flag, which is read when the flow is built.
                    await new Flow(StopToken, $"{nameof(ColoringStudioController)}.{nameof(ShowEditorAsync)}")
                        .WithTask(() => SetupSelectedDrawingAsync(drawingModel, drawingViews[1]))
                        .WithTask(ProcessDrawingCompleteAsync, output.IsDrawingCompleted)
                        .WithTask(() => ProcessPageCompleteAsync(output.SpreadCompleteFeatures), output.IsPageCompleted)
                        .WithTask(
                            () => ProcessStudioCompleteAsync(
                                output.StudioCompleteRewardIds,
                                output.StudioCompleteRewardViews,
                                output.StudioRewardsFeedpost,
                                output.BonusDrawing,
                                StopToken
                            ),
                            output.IsStudioCompleted
                        )
                        .Run();
                }
                else
                {
                    _studioPopupView.BonusDrawingComponent
                        .SetupDrawing(drawingModel, drawingViews[0]);
                }
            }
        }

        /// <summary>
        /// No-op for null or empty feature lists, so callers can pass server arrays directly.
        /// </summary>
        private async Task TriggerFeaturesAsync(FeatureModel[] features)
        {
            if (!features.IsNullOrEmpty())
            {
                using var childViewContext = ViewContext.CreateChild();
                using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                    await _featuredTriggeringSystem.TriggerAsync(features, this, childViewContext);
            }
        }

        /// <summary>
        /// The last step of the startup flow. When the call is cancelled or the controller is dead,
        /// no close event is dispatched.
        /// </summary>
        private async Task TriggerCloseFeaturesAsync()
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var operation = await ProcessApiCallAsync(_coloringCommunicationService.GetCloseStudioFeaturesAsync(_coloringDataContext.ColoringId, StopToken));
                if (IsControllerDead || operation.IsCancelled)
                    return;
                
                // The close-features result is carried upward in a bubbling event for handlers
                // above this controller.
                DispatchBubblingEvent(new ColoringRequestCloseEvent(operation.Result));
            }
        }

        #endregion


        #region UI event handlers

        private async void OnTabClicked(int pageNumber)
        {
            await UpdateDrawingsPanelAsync(pageNumber);
        }

        private async void OnColoringItemBalanceButtonClicked()
        {
            using var childViewContext = ViewContext.CreateChild();
            // With no add-item features, the balance button opens the store on the Credits tab.
            // Otherwise the server-sent features are triggered.
            if (_featuresAddColoringItem.IsNullOrEmpty())
            {
                await _openStoreCommand.ExecuteAsync(this, StoreTab.Credits, StoreOpeningContext.CreateWithoutContext(StoreSourceType.ColoringBalanceClicked), childViewContext);
            }
            else
            {
                using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
                    await _featuredTriggeringSystem.TriggerAsync(
                        _featuresAddColoringItem,
                        this,
                        childViewContext
                    );
            }
        }

        private async void OnDonationButtonClicked()
        {
            await TriggerFeaturesAsync(_featuresDonation);
        }

        /// <summary>
        /// Raised by the data context whenever the balance changes. It applies the same label and
        /// button rule as the initial setup.
        /// </summary>
        private void OnColoringItemBalanceChanged(int value)
        {
            _studioPopupView.SetColoringItems(value);
            _studioPopupView.SwitchBalanceButton(value > 0);
        }

        /// <summary>
        /// Rebuilds the album rewards component from the new reward models.
        /// </summary>
        private async void OnEventRewardModelsChanged(RewardModel[] rewardModels)
        {
            await _setupRewardsComponentCommand
                .ExecuteAsync(_studioPopupView.AlbumRewardsComponent, rewardModels, StopToken);
        }

        #endregion


        #region Drawing flip events

        /// <summary>
        /// Switches the panel to another page. isUnlock is true only when called from page
        /// completion, so unlocking happens only after the previous page is completed.
        /// </summary>
        private async Task UpdateDrawingsPanelAsync(int pageNumber, bool isUnlock = false)
        {
            // Asking for the page already shown does nothing, which makes a repeated tab click
            // harmless.
            if (_studioContext.ActivePageNumber != pageNumber)
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    // FlipPageAsync starts first and is passed as animationTask, so the flip and
                    // the loading of the new page's views overlap.
                    await CreateDrawingsPanelAsync(pageNumber, _studioPopupView.FlipPageAsync(
                            _studioContext.ActivePageNumber, pageNumber, StopToken));

                    if (IsControllerDead)
                        return;

                    _studioPopupView.ShowDrawings();

                    // ActivePageNumber changes only after the new page's views are in place, so a
                    // failed build leaves the old page active.
                    _studioContext.ActivePageNumber = pageNumber;

                    // A locked page always plays the lock animation. With isUnlock, the context's
                    // drawings are unlocked, every grid slot is set to Empty, and the unlock
                    // animation plays.
                    if (_studioContext.IsActivePageLocked)
                    {
                        await _studioPopupView.SelectedDrawingComponent.ShowLockAnimAsync();
                        if (IsControllerDead)
                            return;

                        if (isUnlock)
                        {
                            _studioContext.UnlockActivePageDrawings();
                            _studioPopupView.DrawingComponents.ForEach(
                                d => d.Value.SetDrawingStatus(ColoringDrawingStatus.Empty)
                            );
                            await _studioPopupView.SelectedDrawingComponent.ShowUnlockAnimAsync();
                        }
                    }
                }
            }
        }

        #endregion


        #region Inside juice

        /// <summary>
        /// Puts a drawing into the selected panel and marks only the grid slot whose key equals the
        /// drawing's OrderNumber. Rewards appear only for drawings not yet submitted.
        /// </summary>
        private async Task SetupSelectedDrawingAsync(ColoringDrawingModel drawingModel, IColoringDrawingView drawingView)
        {
            var drawingComponent = _studioPopupView.SelectedDrawingComponent;
            drawingComponent.SetupDrawing(drawingModel, drawingView);

            _studioPopupView.DrawingComponents.ForEach(
                d => d.Value.SetSelected(d.Key == drawingModel.OrderNumber)
            );

            // A submitted drawing has already earned its rewards, so its rewards component is
            // hidden rather than filled.
            if (drawingModel.Status != ColoringDrawingStatus.Submitted)
            {
                await _setupRewardsComponentCommand.ExecuteAsync(
                    drawingComponent.DrawingRewardsComponent, drawingModel.RewardViews, StopToken
                );
                if (IsControllerDead)
                    return;

                drawingComponent.DrawingRewardsComponent.Show(false);
            }
            else
            {
                drawingComponent.DrawingRewardsComponent.Hide(false);
            }
        }

        /// <summary>
        /// Plays the submit mark on the active slot first, then animates the progress bar to the
        /// context's current StudioProgress over the config's duration.
        /// </summary>
        private async Task ProcessDrawingCompleteAsync()
        {
            await ActiveDrawingComponent.MarkSubmittedAsync();
            if (IsControllerDead)
                return;

            await _studioPopupView.SetProgressAsync(
                _coloringDataContext.StudioProgress, _studioConfig.ProgressChangeDurationMs, StopToken
            );
        }

        /// <summary>
        /// Tick animations on all grid slots run at the same time. Then spread-complete features
        /// trigger, and if a next page exists it opens with isUnlock true, e.g. completing page 2
        /// of 3 moves to page 3 and unlocks it.
        /// </summary>
        private async Task ProcessPageCompleteAsync(FeatureModel[] spreadCompleteFeatures)
        {
            await Task.WhenAll(
                _studioPopupView.DrawingComponents.Values.Select(c => c.PullTickAsync())
            );
            if (IsControllerDead)
                return;

            await TriggerFeaturesAsync(spreadCompleteFeatures);
            if (IsControllerDead)
                return;

            if (_studioContext.HasNextPage)
                await UpdateDrawingsPanelAsync(_studioContext.ActivePageNumber + 1, true);
        }

        /// <summary>
        /// Studio completion: set up the bonus drawing and run the album-complete animation
        /// together, hide album rewards, show the prize popup, share if chosen, hand out rewards,
        /// and reveal the bonus drawing.
        /// </summary>
        private async Task ProcessStudioCompleteAsync(long[] rewardIds, RewardModel[] rewardViews, FeedpostModel feedpost, ColoringDrawingModel bonusDrawing,
            CancellationToken token)
        {
            using var childViewContext = ViewContext.CreateChild();
            // Written by the prize popup step and read by the sharing step's lambda condition. A
            // lambda is used so the value is read after the popup closes, not when the flow is
            // built.
            bool isShareChecked = false;
            async Task ShowStudioCompleteRewardsTask()
            {
                var viewContext = childViewContext;
                // Sharing is offered only when the session supports it and the feedpost is not
                // empty.
                var canShowSharing = _authenticatedSession.SupportsSharing && !feedpost.IsEmpty;
                var operation = await _coloringViewFactory.CreateAlbumPrizePopupViewAsync(_coloringDataContext.ThemeId, rewardViews, canShowSharing, token);
                // When the prize view can't be created, isShareChecked stays false, so the sharing
                // step is skipped but the rewards are still handled.
                if (operation.IsCompleted)
                {
                    // The view is disposed when this block ends, after its share choice has been
                    // read.
                    using var view = operation.Result;
                    if (IsControllerDead)
                        return;

                    using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
                        await _showPopupCommand.ShowPopupAsync(view, viewContext, token, ColoringPopupShowingBehavior.Default);
                    if (IsControllerDead)
                        return;

                    isShareChecked = view.IsShareChecked;
                }
            }

            await new Flow(token, nameof(ColoringStudioController) + "." + nameof(ProcessStudioCompleteAsync))
                .WithTasks(() => new Task[]
                {
                    SetupBonusDrawingAsync(bonusDrawing),
                    _studioPopupView.CompleteAlbumAsync(),
                })
                .WithVoid(() => _studioPopupView.AlbumRewardsComponent.Hide(false))
                .WithTask(ShowStudioCompleteRewardsTask)
                .WithTask(() => _feedpostSharingCommand.ExecuteAsync(this, feedpost), () => !feedpost.IsEmpty && isShareChecked)
                .WithTask(() => _rewardsHandler.HandleAsync(this, rewardIds, RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings, childViewContext))
                .WithVoid(_studioPopupView.BonusDrawingComponent.ShowDrawing)
                .Run();
        }

        /// <summary>
        /// Builds the new bonus drawing's view for its component. On failure it shows the error
        /// popup and closes the studio.
        /// </summary>
        private async Task SetupBonusDrawingAsync(ColoringDrawingModel drawingModel)
        {
            var creatingDrawingResult = await CreateDrawingAsync(drawingModel);
            if (creatingDrawingResult.IsCancelled)
            {
                if (IsControllerDead)
                    return;

                await LogAndShowResourcesLoadErrorPopupAsync(
                    "Bonus drawing view was not created."
                );

                ClosePopup();
                return;
            }

            var drawingView = creatingDrawingResult.Result;
            if (IsControllerDead)
            {
                drawingView.Dispose();
                return;
            }

            _studioPopupView.BonusDrawingComponent.SetupDrawing(drawingModel, drawingView);
        }

        /// <summary>
        /// Takes the basic model because only the theme and areas are needed to build a view; both
        /// full drawings and bonus drawings go through here.
        /// </summary>
        private Task<IOperationResult<IColoringDrawingView>> CreateDrawingAsync(
            ColoringDrawingBasicModel drawingModel)
        {
            return _coloringViewFactory
                .CreateDrawingViewAsync(drawingModel.ThemeId, drawingModel.Areas, StopToken);
        }

        /// <summary>
        /// Every resource-loading failure in this controller is reported under the same error code;
        /// the message tells which step failed.
        /// </summary>
        private async Task LogAndShowResourcesLoadErrorPopupAsync(string message)
        {
            using var childViewContext = ViewContext.CreateChild();
            await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.ColoringLoadResourcesError, message), childViewContext, StopToken);
        }

        #endregion


        #region Utility methods

        /// <summary>
        /// Per its signature, turns a call that returns SaveUpDataModel&lt;T&gt; into one that
        /// returns IOperationResult&lt;T&gt;, using the shared coloring utility with this
        /// controller.
        /// </summary>
        private Task<IOperationResult<T>> ProcessApiCallAsync<T>(
            Task<IOperationResult<SaveUpDataModel<T>>> getDataOperationTask)
        {
            return ColoringCommunicationUtils.ProcessApiCallAsync(this, getDataOperationTask);
        }

        /// <summary>
        /// Closes the studio popup. It does nothing if the popup was never created.
        /// </summary>
        private void ClosePopup()
        {
            _studioPopupView?.DoClose(Unit.Nothing);
        }

        #endregion
    }
}
