/*
 * Loads piggy data, checks the purchase feature, downloads the main and promo packages, then
 * creates the main popup and its two child controllers as a dependency-ordered task graph run
 * under a spinner overlay. The graph steps share one start context, and the controller closes with
 * a close result if any step left that context incomplete. Once ready, it subscribes to popup,
 * tier and aggregator events, shows the popup, and on close reports analytics to choose between a
 * trigger result and a close result. Payment events received through HandleEvent run the break
 * flow, whose child controller replaces the hidden popup until it finishes. A data update that
 * asks for reinitialization ends the controller with a reopen result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra;
using BB.Features.LoadingMonitoring;
using BB.Features.Models.Piggy;
using BB.Features.Models.Rewards;
using BB.Features.OneReward;
using BB.Features.Payments.Models;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Events;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.MainPopup;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Logging;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Core;
using Core.Utils;
using Core.Utils.TasksGraph;
using Monosyne;
using XLog;

namespace BB.Features.Piggy.Common.Controllers
{
    internal class PiggyMainPopupController : ControllerWithResultBase<PiggyMainPopupControllerResultBase>
    {
        /// <summary>
        /// Mutable state shared by the graph steps. Each step reads the flags set by earlier steps
        /// and returns early when a prerequisite is false, so one failure leaves every later flag
        /// unset.
        /// </summary>
        private sealed class PiggyStartContext
        {
            // Initialization status
            public bool IsDataReceived;
            public bool IsFeaturePresent;
            public bool AreResourcesDowloaded;
            public IPiggyMainPopup Popup;
            public bool AreComponentsInitialized;

            /// <summary>
            /// OnStart checks this after the whole graph has run. If any of the five conditions is
            /// false, the controller completes with a close result instead of showing the popup.
            /// </summary>
            public bool IsPiggyReady => IsDataReceived
                                        && IsFeaturePresent
                                        && AreResourcesDowloaded
                                        && Popup != null
                                        && AreComponentsInitialized;
        }


        #region PublicConstants

        /// <summary>
        /// Lower scale bound passed to ScalableSettings in ShowPopupAsync.
        /// </summary>
        private const float DefaultMinScale = 0.75f;
        /// <summary>
        /// Aspect ratio bound passed to ScalableSettings in ShowPopupAsync, next to the literal 1f
        /// and 1.3333334f values.
        /// </summary>
        private const float DefaultMaxAspectRatio = 1.7786666f;

        #endregion


        #region StaticFields


        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PiggyMainPopupController));

        #endregion


        #region Fields

        private readonly PiggySource _source;

        private readonly IErrorHandler _errorHandler;
        private readonly IPiggyService _piggyService;
        private readonly IPiggyAnalytics _piggyAnalytics;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IPiggyPathResolver _pathResolver;
        private readonly IOneRewardService _oneRewardService;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsRepository _rewardsRepository;
        private readonly IPiggyViewsFactory _piggyViewsFactory;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly IGetPiggyDataCommand _getPiggyDataCommand;
        private readonly IPiggyPrsStatusService _piggyPrsStatusService;
        private readonly IDownloadRemoteResourceCommand _downloadCommand;
        private readonly IPiggyMainPopupControllersFactory _controllersFactory;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        private readonly ITaskNodeExecutionObserver _taskNodeExecutionObserver;

        /// <summary>
        /// Assigned only after the start graph succeeds and stays null otherwise, which is why
        /// OnStop null-checks it and OnDispose uses DisposeIfNotNull.
        /// </summary>
        private IPiggyMainPopup _popup;
        /// <summary>
        /// Set by InitChildControllersAsync during the graph, but attached with AddController only
        /// once OnStart has confirmed the context is ready.
        /// </summary>
        private ControllerBase _infoPages;
        private ControllerBase _breakButton;

        #endregion
        
        
        #region ObjectLifecycle

        public PiggyMainPopupController(
            PiggySource source,
            IErrorHandler errorHandler,
            IPiggyService piggyService,
            IPiggyAnalytics piggyAnalytics,
            IOverlayFactory overlayFactory,
            IPiggyPathResolver pathResolver,
            IOneRewardService oneRewardService,
            IShowPopupCommand showPopupCommand,
            IRewardsRepository rewardsRepository,
            IPiggyViewsFactory piggyViewsFactory,
            PiggyEventsAggregator eventsAggregator,
            IGetPiggyDataCommand getPiggyDataCommand,
            IPiggyPrsStatusService piggyPrsStatusService,
            IDownloadRemoteResourceCommand downloadCommand,
            IPiggyMainPopupControllersFactory controllersFactory,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator,
            Func<string, ITaskNodeExecutionObserver> taskNodeExecutionObserverFactory)
        {
            _source = source;

            _errorHandler = errorHandler;
            _piggyService = piggyService;
            _piggyAnalytics = piggyAnalytics;
            _overlayFactory = overlayFactory;
            _pathResolver = pathResolver;
            _oneRewardService = oneRewardService;
            _showPopupCommand = showPopupCommand;
            _rewardsRepository = rewardsRepository;
            _piggyViewsFactory = piggyViewsFactory;
            _eventsAggregator = eventsAggregator;
            _getPiggyDataCommand = getPiggyDataCommand;
            _piggyPrsStatusService = piggyPrsStatusService;
            _downloadCommand = downloadCommand;
            _controllersFactory = controllersFactory;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            // One observer, named after this controller, tracks the nodes built in OnStart.
            _taskNodeExecutionObserver = taskNodeExecutionObserverFactory(nameof(PiggyMainPopupController));
        }

        #endregion

        
        #region PublicProperties

        public override bool HasFastInitialization => true;

        #endregion


        #region ControllerBase Members

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Builds and runs the start graph, then drives the popup until the controller completes.
        /// Each path that does not throw ends in Complete, except the early return when the
        /// controller is no longer alive after the graph is constructed.
        /// </summary>
        protected override async void OnStart()
        {
            PiggyStartContext context = new PiggyStartContext();

            TasksGraphBuilder builder = CreateTaskGraphBuilder(context);
            // Start cancellation is tied to StopToken, so stopping the controller before the graph
            // starts cancels the run.
            var nodes = builder
                .WithStartCancellation(StopToken)
                .WithLogger(Log)
                .Build();
            _taskNodeExecutionObserver.Track(nodes);

            // The overlay is disposed when this block ends, so the spinner covers graph
            // construction and execution but not the popup itself.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // The controller may stop while the graph is being constructed, hence the liveness
                // check before running it.
                var graph = await TaskUtils.Run(() => new TasksGraph(nodes));

                if (!IsControllerAlive)
                {
                    return;
                }

                await RunTasksGraphAsync(graph);
            }

            // For example, if the data command does not complete, IsDataReceived stays false,
            // every later step returns early, and the controller closes here.
            if (!context.IsPiggyReady)
            {
                Complete(new PiggyMainPopupCloseResult(this));
                return;
            }

            _popup = context.Popup;

            // Piggy popup management

            // Subscribe on events that the popup must handle continuously
            _popup.InfoButtonClicked += PopupOnInfoButtonClicked;
            // A tier change while the popup is open shows the one-reward popup on top of it.
            _piggyPrsStatusService.PrsTierChanged += PiggyServiceOnPrsTierChanged;

            // Subscribe for events that is most likely coming from the child controllers
            _eventsAggregator.DataUpdated.Subscribe(UpdatePopup);
            _eventsAggregator.FeatureUpdated.Subscribe(OnFeatureUpdated);
            _eventsAggregator.BreakButtonClicked.Subscribe(OnBreakButtonClicked);
            _eventsAggregator.DataUpdateFailed.Subscribe(OnDataUpdateFailed);
            _eventsAggregator.FeatureBindingFailed.Subscribe(OnFeatureBindingFailed);

            // Add controllers that manage the popup
            AddController(_infoPages);
            // Both child controllers are attached only on this success path.
            AddController(_breakButton);

            // Set up initial data
            UpdatePopup(new PiggyDataUpdateArgs(_piggyService.Info, false));

            // Returns once the show command finishes. The Shown handler registered inside may run
            // the instruction popup meanwhile.
            await ShowPopupAsync();

            if (IsControllerAlive)
            {
                // Since the show is done, trigger the viral and try return to the original popup
                // If the viral failed to show - close the popup and return a success/fail to the caller
                IOperationResult operationResult;
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    // The close report runs under a spinner. A trigger result is returned only if
                    // the controller is still alive and the report completed; otherwise the close
                    // result below is used.
                    operationResult = await _piggyAnalytics.ReportPiggyCloseAsync(StopToken);
                }

                if (IsControllerAlive && operationResult.IsCompleted)
                {
                    Complete(new PiggyMainPopupTriggerResult(this, PredefinedTriggeringParams.PiggyClosed));
                    return;
                }
            }

            Complete(new PiggyMainPopupCloseResult(this));
        }

        /// <summary>
        /// Payment events are consumed here and never reach the base handler.
        /// HandlePaymentFlowResult is async void, so the event is only started, not awaited.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is FeaturedSystemPaymentEvent paymentEvent)
            {
                HandlePaymentFlowResult(paymentEvent);
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Mirrors the subscriptions made in OnStart. The popup handler is removed only when a
        /// popup exists, because a failed start leaves _popup null.
        /// </summary>
        protected override void OnStop()
        {
            _piggyPrsStatusService.PrsTierChanged -= PiggyServiceOnPrsTierChanged;

            _eventsAggregator.DataUpdated.Unsubscribe(UpdatePopup);
            _eventsAggregator.FeatureUpdated.Unsubscribe(OnFeatureUpdated);
            _eventsAggregator.BreakButtonClicked.Unsubscribe(OnBreakButtonClicked);
            _eventsAggregator.DataUpdateFailed.Unsubscribe(OnDataUpdateFailed);
            _eventsAggregator.FeatureBindingFailed.Unsubscribe(OnFeatureBindingFailed);

            if (_popup is not null)
            {
                _popup.InfoButtonClicked -= PopupOnInfoButtonClicked;
            }
        }

        protected override void OnDispose()
        {
            // _popup is null when the start graph did not succeed.
            _popup.DisposeIfNotNull();
        }

        #endregion


        #region PrivateMethods

        /// <summary>
        /// Each node names every earlier node as a dependency, so the five run as a linear chain:
        /// data, feature check, packages, popup, child controllers. Identities reuse the method
        /// names so dependencies can refer to them.
        /// </summary>
        private TasksGraphBuilder CreateTaskGraphBuilder(PiggyStartContext context)
        {
            TasksGraphBuilder builder = new TasksGraphBuilder();

            builder.Node(nameof(GetPiggyDataAsync))
                .Identity(nameof(GetPiggyDataAsync))
                .Result(() => GetPiggyDataAsync(context));
            builder.Node(nameof(CheckFeatureAsync))
                .Identity(nameof(CheckFeatureAsync))
                .DependsOn(nameof(GetPiggyDataAsync))
                .Result(() => CheckFeatureAsync(context));
            builder.Node(nameof(PreparePackagesAsync))
                .Identity(nameof(PreparePackagesAsync))
                .DependsOn(nameof(GetPiggyDataAsync))
                .DependsOn(nameof(CheckFeatureAsync))
                .Result(() => PreparePackagesAsync(context));
            builder.Node(nameof(CreatePopupAsync))
                .Identity(nameof(CreatePopupAsync))
                .DependsOn(nameof(GetPiggyDataAsync))
                .DependsOn(nameof(CheckFeatureAsync))
                .DependsOn(nameof(PreparePackagesAsync))
                .Result(() => CreatePopupAsync(context));
            builder.Node(nameof(InitChildControllersAsync))
                .Identity(nameof(InitChildControllersAsync))
                .DependsOn(nameof(GetPiggyDataAsync))
                .DependsOn(nameof(CheckFeatureAsync))
                .DependsOn(nameof(PreparePackagesAsync))
                .DependsOn(nameof(CreatePopupAsync))
                .Result(() => InitChildControllersAsync(context));

            return builder;
        }

        /// <summary>
        /// IsDataReceived becomes true only when the command completes; a failed or cancelled
        /// command leaves it false.
        /// </summary>
        private async Task GetPiggyDataAsync(PiggyStartContext context)
        {
            var operationResult = await _getPiggyDataCommand.ExecuteAsync(ViewContext, StopToken);
            context.IsDataReceived = operationResult.IsCompleted;
        }

        /// <summary>
        /// A missing PurchaseFeature marks the feature as absent. The error popup is shown only
        /// when the service reports piggy as available, so an unavailable piggy closes without an
        /// error.
        /// </summary>
        private async Task CheckFeatureAsync(PiggyStartContext context)
        {
            if (!context.IsDataReceived)
            {
                return;
            }

            context.IsFeaturePresent = _piggyService.PurchaseFeature != null;

            if (_piggyService.IsAvailable && !context.IsFeaturePresent)
            {
                await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(70003, "", null), ViewContext, StopToken);
            }
        }

        /// <summary>
        /// The main package is mandatory; if it fails, an error popup is shown and
        /// AreResourcesDowloaded stays false. Each promo download is then ANDed into the flag. For
        /// example, with three promos where the second fails, the flag goes true, true, false, the
        /// error popup is shown, and the third promo is never downloaded.
        /// </summary>
        private async Task PreparePackagesAsync(PiggyStartContext context)
        {
            if (!context.IsDataReceived || !context.IsFeaturePresent)
            {
                return;
            }

            // Download Popup package - mandatory
            string popupNodeName = _pathResolver.GetDefaultMainPopupPath().GetContentNodeKey();
            if (!await _downloadCommand.DownloadAsync(popupNodeName, DownloadSettings.Default, StopToken))
            {
                await _errorHandler.HandleWithErrorPopupAsync(
                    new ReportableError(70002, "Unable to download main Piggy package.", null),
                    ViewContext,
                    StopToken);
                return;
            }

            // Set before the promo loop so that the loop's AND keeps it true only if every promo
            // download also succeeds.
            context.AreResourcesDowloaded = true;

            // Download packages for promos
            // This must be done for the controllers, because the promo launch might depend on these packages
            List<PiggyPromoModel> promotions = _piggyService.Info.Promotions.ToList(_piggyService.Info.Promotions.Length);
            foreach (PiggyPromoModel promotion in promotions)
            {
                string promoPopupPath = _pathResolver.GetPromoMainPopupPath(promotion.ResourceType).GetContentNodeKey();
                var downloadOk = await _downloadCommand.DownloadAsync(promoPopupPath, DownloadSettings.Default, StopToken);
                context.AreResourcesDowloaded &= downloadOk;

                if (!downloadOk)
                {
                    await _errorHandler.HandleWithErrorPopupAsync(
                        new ReportableError(70002, $"Unable to download Piggy package for promo {promotion}.", null),
                        ViewContext,
                        StopToken);
                    return;
                }
            }
        }

        /// <summary>
        /// The popup is stored only when creation completes. Otherwise Popup stays null and
        /// InitChildControllersAsync skips its work.
        /// </summary>
        private async Task CreatePopupAsync(PiggyStartContext context)
        {
            if (!context.IsDataReceived || !context.IsFeaturePresent || !context.AreResourcesDowloaded)
            {
                return;
            }

            var popupOperation = await _piggyViewsFactory.CreateMainPopupAsync(StopToken);

            if (popupOperation.IsCompleted)
            {
                context.Popup = popupOperation.Result;
            }
        }

        /// <summary>
        /// Creates the info pages controller first, then the break button controller, each bound to
        /// the new popup. A cancelled creation returns early with AreComponentsInitialized still
        /// false, so OnStart closes without adding either controller.
        /// </summary>
        private async Task InitChildControllersAsync(PiggyStartContext context)
        {
            if (!context.IsDataReceived || !context.IsFeaturePresent || !context.AreResourcesDowloaded || context.Popup == null)
            {
                return;
            }

            var infoPagesOperation = await _controllersFactory.CreateInfoPagesControllerAsync(this, context.Popup);

            if (infoPagesOperation.IsCancelled)
            {
                return;
            }

            _infoPages = infoPagesOperation.Result;

            var breakButtonOperation = await _controllersFactory.CreateBreakButtonControllerAsync(this, context.Popup);

            if (breakButtonOperation.IsCancelled)
            {
                return;
            }

            _breakButton = breakButtonOperation.Result;

            // The flag is also left false if the controller stopped during creation.
            if (IsControllerAlive)
            {
                context.AreComponentsInitialized = true;
            }
        }

        /// <summary>
        /// Cancellation is swallowed only when StopToken requested it, so a stopped controller ends
        /// quietly. Any other exception is rethrown to OnStart after logging.
        /// </summary>
        private async Task RunTasksGraphAsync(TasksGraph tasksGraph)
        {
            try
            {
                Log.Trace(LogCategory.Application, "Start loading graph tasks");
                await tasksGraph.RunAllTasks();
                Log.Trace(LogCategory.Application, "Loading graph tasks completed");
            }
            catch (OperationCanceledException) when (StopToken.IsCancellationRequested)
            {
            }
            catch (Exception ex)
            {
                // Logs all exceptions except for the top level
                foreach (var exception in tasksGraph.GetAggregateException().InnerExceptions.Where(e => e != ex))
                {
                    Log.Error(LogCategory.Application, "Graph exception occurred", exception);
                }

                throw;
            }
        }

        /// <summary>
        /// A failed data update from the child controllers closes the popup right away.
        /// </summary>
        private void OnDataUpdateFailed()
        {
            Complete(new PiggyMainPopupCloseResult(this));
        }

        /// <summary>
        /// Shows the error popup and waits for it before closing the controller.
        /// </summary>
        private async void OnFeatureBindingFailed()
        {
            await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(70004, "", null), ViewContext, StopToken);
            Complete(new PiggyMainPopupCloseResult(this));
        }

        /// <summary>
        /// Handles the initial fill from OnStart and later updates from the aggregator.
        /// </summary>
        private void UpdatePopup(PiggyDataUpdateArgs args)
        {
            if (args.ReInitialize)
            {
                // We should only manage the popup content - the popup controllers are reinitializing from the outside
                Complete(new PiggyMainPopupReopenResult(this));
                return;
            }

            // The popup is refreshed first, then the diving event passes the same info down to the
            // child controllers.
            _popup.SetData(args.Info);

            // Dispatch event to inform the controllers that the data has been updated
            DispatchDivingEvent(UpdatePiggyViewsEvent.FromInfo(args.Info));
        }

        /// <summary>
        /// The popup content itself is left untouched; only the children receive the changed
        /// feature.
        /// </summary>
        private void OnFeatureUpdated(FeatureModel feature)
        {
            // Dispatch event to inform the controllers that the feature has been removed/recreated
            DispatchDivingEvent(UpdatePiggyViewsEvent.FromFeature(feature));
        }

        /// <summary>
        /// After this, a data update asking for reinitialization can no longer complete the
        /// controller during payment. A completed payment continues into the break flow, and a
        /// failed one resubscribes both handlers in HandlePaymentFlowResult.
        /// </summary>
        private void OnBreakButtonClicked()
        {
            // Stop managing the data updates to not to be complete until the payment is processed 
            _eventsAggregator.DataUpdated.Unsubscribe(UpdatePopup);
            _eventsAggregator.FeatureUpdated.Unsubscribe(OnFeatureUpdated);
        }

        /// <summary>
        /// Async void because it is an event handler; the instruction flow runs without blocking
        /// the popup.
        /// </summary>
        private async void PopupOnInfoButtonClicked()
        {
            await ShowInstructionAsync();
        }

        /// <summary>
        /// The spinner covers only the creation of the instruction popup. If creation is cancelled,
        /// nothing is shown. The popup is filled with the current service info and disposed once
        /// the show command returns.
        /// </summary>
        private async Task ShowInstructionAsync()
        {
            // Use separate view context to reset the overlay stack after the popup is closed
            using IViewContext childContext = ViewContext.CreateChild();
            IPiggyInstructionPopup popup;
            using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var popupOperation = await _piggyViewsFactory.CreateInstructionPopupAsync(StopToken);

                if (popupOperation.IsCancelled)
                {
                    return;
                }

                popup = popupOperation.Result;
            }

            using (popup)
            {
                popup.SetData(_piggyService.Info);

                await _showPopupCommand.ShowPopupAsync(popup, childContext, StopToken,
                    ShowingBehaviors.DefaultNoTapOutside);
            }
        }

        private async void PiggyServiceOnPrsTierChanged()
        {
            // The second argument is passed as its default value.
            await _oneRewardService.ShowPopupAsync(StopToken, default);
        }

        /// <summary>
        /// A completed payment merges rewards and runs the break flow. A canceled payment does
        /// nothing. Any other status shows an error and restores the data subscriptions that
        /// OnBreakButtonClicked removed.
        /// </summary>
        private async void HandlePaymentFlowResult(FeaturedSystemPaymentEvent paymentEvent)
        {
            PaymentTicket ticket = paymentEvent.Ticket;
            PaymentStatus status = ticket.Status;
            if (status == PaymentStatus.Completed)
            {
                // Manually collect rewards from repository in case they are not on the ticket.
                RewardModel[] repositoryPiggyRewards = _rewardsRepository
                    .Get(RewardEvent.Piggy)
                    .ToArray();
                // The combined list is filled only when the repository has piggy rewards.
                // Otherwise the break flow receives the ticket rewards alone.
                RewardModel[] allRewards = ticket.Rewards.ToArray();
                if (!repositoryPiggyRewards.IsNullOrEmpty())
                {
                    // For example, two ticket rewards and one piggy reward in the repository give
                    // three rewards to the break flow, with the ticket rewards first.
                    allRewards = ticket.Rewards
                        .Concat(repositoryPiggyRewards)
                        .ToArray();
                }


                // Use separate view context to reset the overlay stack after the popup is closed
                using IViewContext childContext = ViewContext.CreateChild();
                var breakParams = new PiggyBreakPopupController.PiggyBreakPopupParams
                {
                    AllRewards = allRewards,
                    PaymentEvent = paymentEvent
                };

                // If creation does not complete, the main popup stays as it is and the controller
                // is not completed here.
                Core.OperationResult<ControllerWithResultBase<Unit>> operation =
                    await _controllersFactory.CreateBreakControllerAsync(this, breakParams, childContext);
                if (operation.IsCompleted)
                {
                    // Hide the popup since the break process is starting
                    _popup.Content.Visible = false;
                    _popup.Content.Active = false;

                    AddController(operation.Result);

                    // The break controller stays attached until it produces its result, and is
                    // removed before reporting.
                    await this.WaitForResultAsync(operation.Result);

                    RemoveController(operation.Result);

                    if (IsControllerAlive)
                    {
                        // Since the break flow is done, trigger the viral and try return to the original popup
                        // If the viral failed to show - close the popup and return a success/fail to the caller
                        IOperationResult reportResult;
                        using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                        {
                            // A successful break report yields a trigger result with
                            // PiggyPurchased; otherwise the controller falls through to the close
                            // result.
                            reportResult = await _piggyAnalytics.ReportPiggyBreakAsync(StopToken);
                        }

                        if (IsControllerAlive && reportResult.IsCompleted)
                        {
                            Complete(new PiggyMainPopupTriggerResult(this,
                                PredefinedTriggeringParams.PiggyPurchased));
                            return;
                        }
                    }

                    Complete(new PiggyMainPopupCloseResult(this));
                }
            }
            else if (status != PaymentStatus.Canceled)
            {
                // Display error popup and reload the popup
                _errorHandler.Handle(new ReportableError(70005, "", null));

                // Just resubscribe the popup - it has been finished prior
                _eventsAggregator.DataUpdated.Subscribe(UpdatePopup);
                _eventsAggregator.FeatureUpdated.Subscribe(OnFeatureUpdated);
            }
        }

        private async Task ShowPopupAsync()
        {
            GenericShowingBehavior behavior = ShowingBehaviors.DefaultNoTapOutside;
            // Scaling settings are attached to the behavior before the popup is shown.
            behavior.ScalableSettings = new ScalableSettings(DefaultMinScale, 1f, 1.3333334f, DefaultMaxAspectRatio);
            // The open is reported with the source given at construction, before the popup
            // appears.
            _piggyAnalytics.ReportPiggyOpen(_source);

            // Subscribed before showing so the handler catches the first Shown event; it removes
            // itself when it runs.
            _popup.Shown += PopupOnShown;
            FeaturesLoadingMonitoringHelper.TrackFeatureOpened("piggy", Canvas, _loadingMonitoringEventAggregator);
            await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, behavior);
        }

        /// <summary>
        /// Unsubscribes first, so it runs only once per controller. When ShowInstruction is set, it
        /// shows the instruction, reports the tutorial, then clears the flag so later opens skip
        /// it.
        /// </summary>
        private async void PopupOnShown()
        {
            _popup.Shown -= PopupOnShown;

            if (_piggyService.Info.ShowInstruction)
            {
                await ShowInstructionAsync();
                _piggyAnalytics.ReportPiggyTutorial();
                _piggyService.Info.ShowInstruction = false;
            }
        }
        #endregion
    }
}
