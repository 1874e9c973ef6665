/*
 * Runs the daily bonus popup. It downloads four content bundles, creates the popup view, takes the
 * BlockFeaturedSystem modal state and shows the popup while a flow picked by the flow type drives
 * the tabs inside it. The flow type selects one of two ControllerFlow entries built in
 * OnInitialize; each entry supplies the tab sequence, the wheel request, the stop action and the
 * invalid-offer check. Tabs are shown one at a time: each is activated, then awaited until a
 * DailyBonusTabCloseEvent reaches HandleEvent and raises ActiveTabClosed. Failures along the way
 * show error popups and cancel the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Analytics;
using BB.Features.DailyBonus.Analytics;
using BB.Features.DailyBonus.Communication.Dto;
using BB.Features.DailyBonus.Exceptions;
using BB.Features.DailyBonus.Models;
using BB.Features.DailyBonus.Views;
using BB.Features.DailyWheel;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.DailyWheel.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.GameStates;
using BB.Features.OneReward;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils;
using BB.Features.LoadingMonitoring;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Core;
using Core.Utils;
using Ioc;
using Monosyne;

namespace BB.Features.DailyBonus.Controllers
{
    public class DailyBonusPopupController : MultiTabControllerWithResultBase<DailyBonusTab>
    {
        /// <summary>
        /// Constructor inputs. SourceFeatureId is read only to build the error message for an
        /// invalid propose-to-buy offer.
        /// </summary>
        public class Parameters
        {
            public readonly DailyBonusPopupControllerFlowType ControllerFlowType;
            public readonly string SourceFeatureId;

            public Parameters(
                DailyBonusPopupControllerFlowType controllerFlowType, 
                string sourceFeatureId = default
            )
            {
                ControllerFlowType = controllerFlowType;
                SourceFeatureId = sourceFeatureId;
            }
        }
        
        /// <summary>
        /// Callbacks for one flow type. One instance per DailyBonusPopupControllerFlowType is
        /// stored in _controllerFlowTypeMap and looked up by _controllerFlowType wherever the two
        /// flows behave differently.
        /// </summary>
        private sealed class ControllerFlow
        {
            public Func<Task> CreateFlowDependingOnFlowType { get; set; }
            public Func<Task> GetWheel { get; set; }
            public Action OnControllerStop { get; set; }
            public Func<Task> ReportErrorOnInvalidOffer { get; set;}
        }
        
        private const float DefaultMinScale = 0.75f;
        private const float DefaultMaxAspectRatio = 1.7786666f;

        /// <summary>
        /// Raised by HandleEvent on DailyBonusTabCloseEvent and awaited by WaitCloseActiveTabAsync.
        /// The empty initial handler lets it be invoked while nothing is waiting.
        /// </summary>
        private event Action ActiveTabClosed = () => { };
        
        private readonly IOverlayFactory _overlayFactory;
        private readonly IGameStateManager _gameStateManager;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IControllerFactory _controllerFactory;
        private readonly IDailyBonusPathProvider _dailyBonusPathProvider;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IErrorHandler _errorHandler;
        private readonly IOneRewardService _oneRewardService;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IDailyWheelSettings _dailyWheelSettings;
        private readonly global::EventStream.IEventStream _eventStream;
        private readonly ISceneHolder _sceneHolder;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        
        private readonly DailyBonusPopupControllerFlowType _controllerFlowType;
        private readonly string _sourceFeatureId;
        
        /// <summary>
        /// Filled in OnInitialize with entries for DailyBonusFlow and ProposeToBuyWheelFlow only.
        /// Indexing it with any other flow type, or before it is filled, throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<DailyBonusPopupControllerFlowType, ControllerFlow> _controllerFlowTypeMap = new Dictionary<DailyBonusPopupControllerFlowType, ControllerFlow>();
        /// <summary>
        /// Null until OnStart has created the popup. GetControllerBuilder and the tab transitions
        /// read it, so tabs can be activated only after it is stored.
        /// </summary>
        private IDailyBonusPopupView _dailyBonusPopupView;
        /// <summary>
        /// The last tab reported through OnTabActivated, and None until the first tab is shown.
        /// CheckOneRewardMaintenanceAsync and GetWheelTransition use it to tell whether a tab is
        /// already on screen.
        /// </summary>
        private DailyBonusTab _activeTab;

        public DailyBonusPopupController(
            Parameters parameters,
            IOverlayFactory overlayFactory,
            IGameStateManager gameStateManager,
            ICreateResourceCommand createResourceCommand,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IShowPopupCommand showPopupCommand,
            IControllerFactory controllerFactory,
            IDailyBonusPathProvider dailyBonusPathProvider,
            IDailyBonusFacade dailyBonusFacade,
            IErrorHandler errorHandler,
            IOneRewardService oneRewardService,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IDailyWheelSettings dailyWheelSettings,
            global::EventStream.IEventStream eventStream,
            ISceneHolder sceneHolder,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator
        ) : base(new DailyBonusPopupTabConfigurationsProvider())
        {
            _overlayFactory = overlayFactory;
            _gameStateManager = gameStateManager;
            _createResourceCommand = createResourceCommand;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _showPopupCommand = showPopupCommand;
            _controllerFactory = controllerFactory;
            _dailyBonusPathProvider = dailyBonusPathProvider;
            _dailyBonusFacade = dailyBonusFacade;
            _errorHandler = errorHandler;
            _oneRewardService = oneRewardService;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _dailyWheelSettings = dailyWheelSettings;
            _eventStream = eventStream;
            _sceneHolder = sceneHolder;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            
            _controllerFlowType = parameters.ControllerFlowType;
            _sourceFeatureId = parameters.SourceFeatureId;
            
            _activeTab = DailyBonusTab.None;
        }

        protected override void OnInitialize()
        {
            // OnStart and OnStop both index the flow map by the flow type, so it has to be filled
            // here.
            InitializeControllerFlowMap();
        }

        /// <summary>
        /// Loading, creating and showing run in sequence. Before moving on, each step checks for
        /// cancellation or a dead controller, so a failed step returns before the later ones start.
        /// </summary>
        protected override async void OnStart()
        {
            var isLoadingCancelled = (await LoadDailyBonusResourcesAsync()).IsCancelled;
            
            if (isLoadingCancelled) 
            {
                // The error popup appears only while the controller is still alive; if it was
                // stopped during the download, the method just returns.
                if (IsControllerAlive) 
                {
                    await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.DailyBonusLoadResourcesError), ViewContext,
                        StopToken);
                    Cancel();  
                }
                return;
            }

            var dailyBonusPopupWindowResult = await CreateDailyBonusPopupAsync();

            if (dailyBonusPopupWindowResult.IsCancelled || IsControllerDead)
            {
                // A completed result holds the created view, so it is disposed when the controller
                // died while the view was being created.
                dailyBonusPopupWindowResult.DisposeIfCompleted();
                Cancel();
                return;
            }
            
            _dailyBonusPopupView = dailyBonusPopupWindowResult.Result;
            await ShowDailyBonusPopupAsync();
            Complete(Unit.Nothing);
        }
        
        protected override void OnStop()
        {
            // For DailyBonusFlow this moves a ReadyToSpin bonus to cooling down when no free wheel
            // remains, then finishes the facade. ProposeToBuyWheelFlow does nothing on stop.
            _controllerFlowTypeMap[_controllerFlowType].OnControllerStop();
        }

        /// <summary>
        /// Both wheel tabs are served by the same DailyBonusWheelTabController, which receives the
        /// flow type; Collect and None fall to the collect tab controller. Every builder draws into
        /// the popup view's ContentHolder, so the view must already exist.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(DailyBonusTab tabKey, bool isInitial)
        {
            var wheelControllerParams = new DailyBonusWheelTabController.Parameters(_controllerFlowType);
            switch (tabKey)
            {
                case DailyBonusTab.PaidWheel:
                case DailyBonusTab.Wheel:
                    return _controllerFactory
                        .CreateEx<DailyBonusWheelTabController, DailyBonusWheelTabController.Parameters>(wheelControllerParams)
                        .WithContext(ViewContext)
                        .WithCanvas(_dailyBonusPopupView.ContentHolder);
                
                default:
                    return _controllerFactory
                        .CreateEx<DailyBonusCollectTabController>()
                        .WithContext(ViewContext)
                        .WithCanvas(_dailyBonusPopupView.ContentHolder);
            }
        }

        protected override void OnDisposeInternal()
        {
            // The view is null when loading or creating the popup failed, and then there is
            // nothing to close.
            if (_dailyBonusPopupView != null)
            {
                _dailyBonusPopupView.DoClose(Unit.Nothing);
                _dailyBonusPopupView.Dispose();
            }
        }

        protected override void OnTabActivated(DailyBonusTab tabKey)
        {
            // Kept so that GetWheelTransition and the maintenance check know which tab is
            // currently shown.
            _activeTab = tabKey;
            base.OnTabActivated(tabKey);
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Ends the wait in WaitCloseActiveTabAsync, which lets ShowTabAsync finish and the
                // flow move on. Handled events return true and are not passed to the base handler.
                case DailyBonusTabCloseEvent _:
                    ActiveTabClosed();
                    return true;
                case DailyBonusDisableCloseEvent _:
                    _dailyBonusPopupView.WithoutCloseButton();
                    return true;
                case DailyBonusEnableCloseEvent _:
                    _dailyBonusPopupView.WithCloseButton();
                    return true;
                // Cancels the whole popup controller, not just the current tab.
                case DailyBonusFailedEvent _:
                    Cancel();
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }
        
        private void InitializeControllerFlowMap()
        {
            // DailyBonusFlow shows the collect tab and then the wheel. Its invalid-offer check
            // does nothing, and on stop it updates the bonus state and finishes the facade.
            _controllerFlowTypeMap.Add(DailyBonusPopupControllerFlowType.DailyBonusFlow, new ControllerFlow
            {
                CreateFlowDependingOnFlowType = StartDailyBonusFlowAsync,
                GetWheel = _dailyBonusFacade.RequestWheelAsync,
                OnControllerStop = () =>
                {
                    UpdateDailyBonusState();
                    _dailyBonusFacade.Finish(); 
                },
                ReportErrorOnInvalidOffer = () => Task.CompletedTask
            });
            // ProposeToBuyWheelFlow skips the collect tab and always refreshes the propose-to-buy
            // wheel first. It shows an error when no wheel is available and does nothing on stop.
            _controllerFlowTypeMap.Add(DailyBonusPopupControllerFlowType.ProposeToBuyWheelFlow, new ControllerFlow
            {
                CreateFlowDependingOnFlowType = StartProposeToBuyFlowAsync,
                GetWheel = _dailyBonusFacade.RequestProposeToBuyWheelAsync,
                OnControllerStop = () => {},
                ReportErrorOnInvalidOffer = ReportErrorOnInvalidOfferAsync
            });
        }

        /// <summary>
        /// Completes when ActiveTabClosed fires. The two lambdas add and remove the handler, and
        /// StopToken is passed for cancellation.
        /// </summary>
        private async Task WaitCloseActiveTabAsync()
        {
            try
            {
                await TaskUtils.FromEvent(
                    e => ActiveTabClosed += e,
                    e => ActiveTabClosed -= e,
                    StopToken
                );
            }
            catch (OperationCanceledException)
            {
                // Once the controller is no longer alive, cancellation is swallowed and the flow
                // ends quietly; while it is still alive, the exception propagates to the caller.
                if (IsControllerAlive)
                {
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Paid and propose-to-buy spins share the PaidWheel tab, and every other spin type uses
        /// Wheel. For example, a ProposeToBuySpin wheel yields PaidWheel.
        /// </summary>
        private static DailyBonusTab GetNextTab(DailyBonusWheelDto dailyBonusWheel)
        {
            return dailyBonusWheel.type.In(WheelSpinType.PaidSpin, WheelSpinType.ProposeToBuySpin) 
                ? DailyBonusTab.PaidWheel 
                : DailyBonusTab.Wheel;
        }

        /// <summary>
        /// Refreshes the reward service. Under maintenance, and unless the wheel settings ignore
        /// that status, it reports DailyBonusPrsMaintenanceError and cancels the controller.
        /// </summary>
        private async Task CheckOneRewardMaintenanceAsync(DailyBonusWheelDto dailyBonusWheel)
        {
            await UpdateOneRewardServiceAsync();
            if (_oneRewardService.Maintenance && IsControllerAlive && !_dailyWheelSettings.IgnoreTrsStatus)
            {
                // With a paid-type wheel and a tab already on screen, the error is only reported.
                // Otherwise it appears as a popup in a child view context, which is disposed when
                // the popup ends.
                if (dailyBonusWheel.type.In(WheelSpinType.PaidSpin, WheelSpinType.ProposeToBuySpin) &&
                    _activeTab != DailyBonusTab.None)
                {
                    _errorHandler.Handle(new ReportableError(Errors.DailyBonusPrsMaintenanceError));
                }
                else
                {
                    using (var errorViewContext = ViewContext.CreateChild())
                    {
                        await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.DailyBonusPrsMaintenanceError), errorViewContext,
                            StopToken);   
                    }
                }
                // ShowWheelTabAsync checks IsControllerDead right after this call to leave its
                // wheel loop.
                Cancel();
            }
        }
        
        /// <summary>
        /// A cancelled update is swallowed, so the maintenance check still runs on whatever the
        /// service currently reports.
        /// </summary>
        private async Task UpdateOneRewardServiceAsync()
        {
            try
            {
                await _oneRewardService.UpdateAsync(StopToken);
            }
            catch (OperationCanceledException) { }
        }
        
        private void UpdateDailyBonusState()
        {
            // Since we can go to the daily bonus and don't wait until start spinning,
            // we have to move to CoolingDown state manually in order to not break the daily bonus cycle.
            if (_dailyBonusFacade.DailyWheelInfo.IsWheelAvailable == false
                || _dailyBonusFacade.DailyWheelInfo.DailyBonusWheel.type == WheelSpinType.ProposeToBuySpin)
            {
                if (_dailyBonusFacade.DailyBonus.State == DailyBonusState.ReadyToSpin)
                {
                    _dailyBonusFacade.ToCoolingDownState();
                }
            }
        }
        
        /// <summary>
        /// Uses the same condition as UpdateDailyBonusState. The wheel is re-requested only while
        /// the bonus is ReadyToSpin and either no wheel is available or the wheel is
        /// propose-to-buy; otherwise the current DailyWheelInfo is used as is.
        /// </summary>
        private async Task UpdateDailyWheelDataAsync()
        {
            if (_dailyBonusFacade.DailyWheelInfo.IsWheelAvailable == false
                || _dailyBonusFacade.DailyWheelInfo.DailyBonusWheel.type == WheelSpinType.ProposeToBuySpin)
            {
                if (_dailyBonusFacade.DailyBonus.State == DailyBonusState.ReadyToSpin)
                {
                    var wheelResult = await RequestWheelDataAsync();

                    // A cancelled request, or a controller that died while waiting, cancels the
                    // popup.
                    if (wheelResult.IsCancelled || IsControllerDead)
                    {
                        Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the daily flow, the propose-to-buy flow always requests fresh wheel data before
        /// showing the wheel.
        /// </summary>
        private async Task UpdateProposeToBuyWheelDataAsync()
        {
            var wheelResult = await RequestWheelDataAsync();

            if (wheelResult.IsCancelled || IsControllerDead)
            {
                Cancel();
            }
        }

        /// <summary>
        /// Holds the BlockFeaturedSystem modal state and the DailyBonus feature scene for as long
        /// as the popup shows. Both are disposed when the using block ends.
        /// </summary>
        private async Task ShowDailyBonusPopupAsync()
        {
            var stateResult = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, StopToken);

            if (stateResult.IsCancelled || IsControllerDead)
            {
                // A completed state result is disposed here so the modal state is released when
                // the controller stopped while waiting for it.
                stateResult.DisposeIfCompleted();
                Cancel();
                return;
            }
            using (_sceneHolder.OpenFeature(FeatureSceneType.DailyBonus))
            using (stateResult.Result)
            {
                var showingBehavior = ShowingBehaviors.DefaultNoTapOutside;
                showingBehavior.ScalableSettings = new ScalableSettings(DefaultMinScale, 1f, 4f / 3f, DefaultMaxAspectRatio);

                FeaturesLoadingMonitoringHelper.TrackFeatureOpened(
                    "daily_bonus",
                    Canvas,
                    _loadingMonitoringEventAggregator);
                
                // The wait ends when either the popup-showing task or the flow's tab sequence
                // finishes; the other task is not awaited. Leaving the using block then releases
                // the scene and the modal state before OnStart continues.
                await Task.WhenAny(
                    _showPopupCommand.ShowPopupAsync(_dailyBonusPopupView, ViewContext, StopToken, showingBehavior),
                    _controllerFlowTypeMap[_controllerFlowType].CreateFlowDependingOnFlowType()
                );
            }
        }
        
        /// <summary>
        /// Adds the collect tab (shown only if the bonus is available), the wheel data refresh and
        /// the wheel tabs as steps of one Flow bound to StopToken.
        /// </summary>
        private Task StartDailyBonusFlowAsync()
        {
            return new Flow(StopToken, "DailyBonusFlow")
                .WithTask(ShowCollectBonusTabAsync)
                .WithTask(UpdateDailyWheelDataAsync)
                .WithTask(ShowWheelTabAsync)
                .Run();
        }
        
        private Task StartProposeToBuyFlowAsync()
        {
            return new Flow(StopToken, "ProposeToBuyFlow")
                .WithTask(UpdateProposeToBuyWheelDataAsync)
                .WithTask(ShowWheelTabAsync)
                .Run();
        }
        
        private async Task ShowCollectBonusTabAsync()
        {
            if (_dailyBonusFacade.DailyBonus.Available)
            {
                await ShowTabAsync(DailyBonusTab.Collect, _dailyBonusPopupView.ShowCollectAsync);
            }
        }
        
        /// <summary>
        /// Finishes only when the tab has been activated with the given transition and
        /// ActiveTabClosed has fired; a cancellation in either task surfaces here.
        /// </summary>
        private Task ShowTabAsync(DailyBonusTab tabKey, Func<Task> transition)
        {
            return Task.WhenAll(
                ActivateTabAsync(tabKey, transition),
                WaitCloseActiveTabAsync());
        }

        /// <summary>
        /// Shows wheel tabs until the facade reports no available wheel or the controller dies,
        /// re-reading DailyWheelInfo on each pass. For example, with Collect active and a spin type
        /// other than paid or propose-to-buy, nextTab is Wheel and the transition is
        /// ShowWheelAsync. If the next wheel is a PaidSpin, nextTab is PaidWheel; coming from
        /// Wheel, WheelToPaidWheelTransitionAsync is used and the close button is hidden.
        /// </summary>
        private async Task ShowWheelTabAsync()
        {
            // The invalid-offer check acts only when no wheel is available, and in that case the
            // loop below does not run either.
            await _controllerFlowTypeMap[_controllerFlowType].ReportErrorOnInvalidOffer();
            while (IsControllerAlive && _dailyBonusFacade.DailyWheelInfo.IsWheelAvailable)
            { 
                var wheel = _dailyBonusFacade.DailyWheelInfo.DailyBonusWheel;
                await CheckOneRewardMaintenanceAsync(wheel);

                if (IsControllerDead) return;
                
                var nextTab = GetNextTab(wheel);
                var transition = GetWheelTransition(_activeTab, nextTab);
                // Only PaidSpin hides the close button; ProposeToBuySpin shares the PaidWheel tab
                // but keeps the button.
                if (wheel.type == WheelSpinType.PaidSpin)
                {
                    _dailyBonusPopupView.WithoutCloseButton();
                }
                else
                {
                    _dailyBonusPopupView.WithCloseButton();
                }
                // Sent without awaiting.
                _eventStream.SendAsync(GeneratedEvents.DAILY_BONUS_SHOW_WHEEL_VIEW(nextTab.ToString()));

                await ShowTabAsync(nextTab, transition);
            }
        }

        private async Task ReportErrorOnInvalidOfferAsync()
        {
            if (IsControllerAlive && _dailyBonusFacade.DailyWheelInfo.IsWheelAvailable == false)
            {
                using (var errorViewContext = ViewContext.CreateChild())
                {
                    var errorMessage = $"ProposeToBuyWheel flow with invalid data is triggered by the feature with id={_sourceFeatureId}";
                    await _errorHandler.HandleWithErrorPopupAsync(
                        new ReportableError(Errors.DailyBonusInvalidProposeToBuyWheelDataError, errorMessage),
                        errorViewContext,
                        StopToken
                    );
                }
                Cancel();
            }
        }

        /// <summary>
        /// Returns a no-op when the tab does not change. For PaidWheel it uses the wheel-to-paid
        /// transition only when coming from Wheel, and ShowPaidWheelAsync otherwise. Wheel always
        /// uses ShowWheelAsync, and any other target gets a no-op.
        /// </summary>
        private Func<Task> GetWheelTransition(DailyBonusTab activeTab, DailyBonusTab nextTab)
        {
            if (activeTab == nextTab)
            {
                return () => Task.CompletedTask;
            }
            switch (nextTab)
            {
                case DailyBonusTab.PaidWheel:
                    return activeTab == DailyBonusTab.Wheel 
                        ? (Func<Task>) _dailyBonusPopupView.WheelToPaidWheelTransitionAsync 
                        : _dailyBonusPopupView.ShowPaidWheelAsync;
                case DailyBonusTab.Wheel:
                    return _dailyBonusPopupView.ShowWheelAsync;
                default:
                    return () => Task.CompletedTask;
            }
        }
        
        /// <summary>
        /// Downloads the four bundles in parallel under a spinner overlay. The result is Completed
        /// only when every download returns true; otherwise it is Cancelled.
        /// </summary>
        private async Task<IOperationResult> LoadDailyBonusResourcesAsync()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var isLoadingSuccess = (await Task.WhenAll(
                    DownloadBundleAsync(_dailyBonusPathProvider.DailyBonusPopupPath.GetContentNodeKey()),
                    DownloadBundleAsync(_dailyBonusPathProvider.CollecViewPath.GetContentNodeKey()),
                    DownloadBundleAsync(_dailyBonusPathProvider.WheelViewPath.GetContentNodeKey()),
                    DownloadBundleAsync(_dailyBonusPathProvider.WheelFireworksPath.GetContentNodeKey())
                )).All(res => res);

                return isLoadingSuccess ? OperationResult.Completed : OperationResult.Cancelled;
            }
        }
        
        private async Task<bool> DownloadBundleAsync(string bundleId)
        {
            // The command's bool is returned unchanged. A false result is reported as
            // DailyBonusLoadResourcesError with the bundle id, but only while the controller is
            // alive.
            var canceled = await _downloadRemoteResourceCommand.DownloadAsync(bundleId, DownloadSettings.Default,
                ViewContext, StopToken);

            if (!canceled && IsControllerAlive)
            {
                _errorHandler.Handle(new ReportableError(Errors.DailyBonusLoadResourcesError, $"Can't load bundle: {bundleId}, For details, see the " +
                    "error: 15001."));
            }

            return canceled;
        }
        
        /// <summary>
        /// Creates the popup view from DailyBonusPopupPath behind a spinner overlay, after
        /// LoadDailyBonusResourcesAsync has downloaded its bundle.
        /// </summary>
        private async Task<OperationResult<IDailyBonusPopupView>> CreateDailyBonusPopupAsync()
        {
            using (_overlayFactory.Show(this.ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                return await _createResourceCommand.ExecuteAsync<IDailyBonusPopupView>(
                    _dailyBonusPathProvider.DailyBonusPopupPath,
                    DownloadSettings.Default,
                    ViewContext,
                    StopToken);
            }
        }
        
        /// <summary>
        /// Runs the flow's GetWheel under a network strategy that shows a connection-lost popup, a
        /// popup for DailyBonusInvalidWheelDataException and a popup for recoverable errors. All of
        /// them appear in a child view context that is disposed once the request ends.
        /// </summary>
        private async Task<IOperationResult> RequestWheelDataAsync()
        {
            using (var errorViewContext = ViewContext.CreateChild())
            {
               return await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(errorViewContext, StopToken)
                    .ShowErrorPopupIf<DailyBonusInvalidWheelDataException>(
                        50004,
                        errorViewContext, StopToken
                    )
                    .ShowErrorPopupIfRecoverableException(Errors.DailyBonusGetWheelError, 
                        errorViewContext, StopToken
                    )
                    .Build()
                    .ExecuteAsync(() => _controllerFlowTypeMap[_controllerFlowType].GetWheel(), StopToken);
            }
        }
    }
}
