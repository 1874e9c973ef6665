/*
 * Runs the store popup for its whole life. OnStart builds the view through the rollback command,
 * creates a presenter, wires event handlers, starts the show animation and loads the initial tab,
 * then completes once the show task finishes. A token source linked to StopToken is cancelled when
 * the view starts closing, so tab loads, info popups and tab-shown flows started here stop on
 * close as well as on controller stop. Each tab is hosted by one child tab controller, replaced
 * through TryShowTabAsync on every switch or completed store update, and failures fall back to a
 * dummy view. OnStop unhooks the handlers and disposes the popup and the token source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.LoadingMonitoring;
using BB.Features.OneReward;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;
using BB.Features.Payments.Recovery;
using BB.Features.Resources.Remote.Models;
using BB.Features.Store.Analytics;
using BB.Features.Store.Commands;
using BB.Features.Store.Common;
using BB.Features.Store.Extensions.VideoAds;
using BB.Features.Store.Models;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Impression;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis;
using BB.Features.Store.Tabs.Boosts;
using BB.Features.Store.Tabs.CreditsCoins;
using BB.Features.Store.Tabs.PowerUps;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;
using Ioc;
using Monosyne;

namespace BB.Features.Store.MainPopup
{
  internal class StorePopupController : ControllerWithResultBase<Unit>
  {
    /// <summary>
    /// Construction arguments: the store data, the tab to open first, and the opening context
    /// handed to the first tab show only.
    /// </summary>
    public class Parameters
    {
      public readonly StoreModel StoreModel;
      public readonly StoreTab Tab;
      public readonly StoreOpeningContext StoreOpeningContext;

      public Parameters(StoreModel storeModel, StoreTab tab, StoreOpeningContext storeOpeningContext)
      {
        StoreModel = storeModel;
        Tab = tab;
        StoreOpeningContext = storeOpeningContext;
      }
    }

    public override bool HasFastInitialization => true;

    private readonly ICreateStorePopupWithRollbackCommand _createStorePopupWithRollbackCommand;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IOneRewardService _oneRewardService;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IStoreProfiler _storeProfiler;
    private readonly IShowStorePreloaderCommand _showStorePreloaderCommand;
    private readonly IShowStoreInfoPopupCommand _showStoreInfoPopupCommand;
    private readonly Func<IStorePopupView, IStorePopupViewPresenter> _storePopupViewPresenterFactory;
    private readonly IStoreAnalytics _storeAnalytics;
    private readonly IStoreUpdateService _storeUpdateService;
    private readonly StoreEventAggregator _storeEventAggregator;
    private readonly IPaymentsRecoveryTracker _paymentsRecoveryTracker;
    private readonly IStoreVideoAdsUpdateService _storeVideoAdsUpdateService;
    private readonly IStoreTabShownFlowExecutor _storeTabShownFlowExecutor;
    private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

    /// <summary>
    /// Used only for the first tab show; later shows build their own context from the switch or
    /// update that caused them.
    /// </summary>
    private readonly StoreOpeningContext _initialStoreOpeningContext;
    /// <summary>
    /// Replaced on each completed store update, so every later tab lookup reads the newest data.
    /// </summary>
    private StoreModel _storeModel;
    private IStorePopupView _popup;
    /// <summary>
    /// SwitchTab sets this before any await, so a store update finishing in the meantime reloads
    /// the newly chosen tab.
    /// </summary>
    private StoreTab _currentTab;
    /// <summary>
    /// The single child controller for the visible tab; it is removed before a replacement is added
    /// and when the dummy is shown.
    /// </summary>
    private StoreTabControllerBase _currentTabTableController;
    private IStorePopupViewPresenter _storePopupViewPresenter;
    /// <summary>
    /// Created in OnStart only after the view exists; ClosePopupLinkedToken must not be read before
    /// that.
    /// </summary>
    private CancellationTokenSource _closePopupLinkedTokenSource;

    private CancellationToken ClosePopupLinkedToken => _closePopupLinkedTokenSource.Token;


    public StorePopupController(Parameters parameters,
      ICreateStorePopupWithRollbackCommand createStorePopupWithRollbackCommand,
      IShowPopupCommand showPopupCommand,
      IOneRewardService oneRewardService,
      IStoreAnalytics storeAnalytics,
      ICreateControllerCommand createControllerCommand,
      IStoreProfiler storeProfiler,
      IShowStorePreloaderCommand showStorePreloaderCommand,
      IShowStoreInfoPopupCommand showStoreInfoPopupCommand,
      Func<IStorePopupView, IStorePopupViewPresenter> storePopupViewPresenterFactory,
      IStoreUpdateService storeUpdateService,
      StoreEventAggregator storeEventAggregator,
      IPaymentsRecoveryTracker paymentsRecoveryTracker,
      IStoreVideoAdsUpdateService storeVideoAdsUpdateService,
      IStoreTabShownFlowExecutor storeTabShownFlowExecutor,
      LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
    {
      _storeModel = parameters.StoreModel;
      _currentTab = parameters.Tab;
      _initialStoreOpeningContext = parameters.StoreOpeningContext;
      _createStorePopupWithRollbackCommand = createStorePopupWithRollbackCommand;
      _showPopupCommand = showPopupCommand;
      _oneRewardService = oneRewardService;
      _createControllerCommand = createControllerCommand;
      _storeProfiler = storeProfiler;
      _showStorePreloaderCommand = showStorePreloaderCommand;
      _showStoreInfoPopupCommand = showStoreInfoPopupCommand;
      _storePopupViewPresenterFactory = storePopupViewPresenterFactory;
      _storeAnalytics = storeAnalytics;
      _storeUpdateService = storeUpdateService;
      _storeEventAggregator = storeEventAggregator;
      _paymentsRecoveryTracker = paymentsRecoveryTracker;
      _storeVideoAdsUpdateService = storeVideoAdsUpdateService;
      _storeTabShownFlowExecutor = storeTabShownFlowExecutor;
      _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
    }

    protected override void OnInitialize()
    {
    }

    protected override async void OnStart()
    {
      // The close-linked source does not exist yet, so creation can only be cancelled by the
      // controller's own StopToken.
      OperationResult<IStorePopupView> popupViewResult = await _createStorePopupWithRollbackCommand.ExecuteAsync(_storeModel, StopToken);
      // The controller may have been stopped while the view was being created, so the check
      // follows the await.
      if (popupViewResult.IsCancelled || IsControllerDead)
      {
        Cancel();
        return;
      }

      _popup = popupViewResult.Result;

      // Linked so that it fires on controller stop and also when OnStoreViewClosing cancels it on
      // the view closing.
      _closePopupLinkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
      _storePopupViewPresenter = _storePopupViewPresenterFactory(_popup);
      await _storePopupViewPresenter.InitializeAsync(ClosePopupLinkedToken);

      if (IsControllerDead)
      {
        Cancel();
        return;
      }

      // Handlers are attached only after the presenter is initialized and the controller is still
      // alive; OnStop detaches them.
      _storeUpdateService.Initialize(_popup, _storeModel, ViewContext, _closePopupLinkedTokenSource.Token);
      _storeUpdateService.StoreUpdated += OnStoreUpdated;
      _storeUpdateService.UpdateStarted += _storeVideoAdsUpdateService.RequestUpdate;
      _popup.Closing += OnStoreViewClosing;
      _popup.TabBarComponent.TabClicked += OnTabBarComponentTabClicked;
      _popup.InfoButtonComponent.ButtonClicked += OnInfoButtonClicked;
      _popup.PreloaderButtonComponent.ButtonClicked += OnPreloaderButtonClicked;
      _oneRewardService.TierChanged += OnTierChanged;
      _paymentsRecoveryTracker.Recovered += OnRecovered;
      _storeEventAggregator.SwitchTabRequested.Subscribe(OnSwitchTabRequested);

      bool isTabSuccessfullyObtained = _storeModel.TryGetValidTabModel(_currentTab, out StoreTabModel tabModel);

      // The title is shown before the show animation starts, whatever the tab lookup returned.
      _storePopupViewPresenter.ShowTitle(tabModel);
      // Started but not awaited here, so the first tab loads while the popup animates in; it is
      // awaited just before Complete.
      Task<OperationResult<Unit>> showPopupTask = _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken,
        ShowingBehaviors.DefaultNoTapOutside);

      if (isTabSuccessfullyObtained)
      {
        await ShowStoreInitialAsync(tabModel);
        // If the popup was closed during the first load, CancelIfDead finishes the controller and
        // the show task is not awaited.
        if (_closePopupLinkedTokenSource.IsCancellationRequested)
        {
          CancelIfDead();
          return;
        }
      }
      else
      {
        // An unknown or invalid initial tab goes straight to the dummy view.
        ShowInitialDummy();
      }

      await showPopupTask;
      Complete(Unit.Nothing);
    }

    protected override void OnStop()
    {
      // Each null check covers a stop that came before OnStart reached that step.
      if (_storePopupViewPresenter != null)
      {
        _storePopupViewPresenter.DeInitialize();
      }

      if (_storeUpdateService != null)
      {
        _storeUpdateService.StoreUpdated -= OnStoreUpdated;
        _storeUpdateService.UpdateStarted -= _storeVideoAdsUpdateService.RequestUpdate;
        _storeUpdateService.DeInitialize();
      }

      if (_popup != null)
      {
        _popup.Closing -= OnStoreViewClosing;
        _popup.TabBarComponent.TabClicked -= OnTabBarComponentTabClicked;
        _popup.InfoButtonComponent.ButtonClicked -= OnInfoButtonClicked;
        _popup.PreloaderButtonComponent.ButtonClicked -= OnPreloaderButtonClicked;
        _popup.Dispose();
      }

      // Removing a handler that was never added to a C# event has no effect, so these run whether
      // or not OnStart subscribed them.
      _closePopupLinkedTokenSource.DisposeIfNotNull();

      _oneRewardService.TierChanged -= OnTierChanged;
      _paymentsRecoveryTracker.Recovered -= OnRecovered;
      _storeEventAggregator.SwitchTabRequested.Unsubscribe(OnSwitchTabRequested);
    }

    /// <summary>
    /// Shows the first tab with isFirstOpening set, so the profiler closes the whole store-loading
    /// measurement rather than a tab one. On success the tab-shown flow runs; on failure the
    /// initial dummy is shown. A close between steps ends the controller through CancelIfDead.
    /// </summary>
    private async Task ShowStoreInitialAsync(StoreTabModel storeTabModel)
    {
      bool isTabSuccessfullyShown = await TryShowTabAsync(storeTabModel, true, StoreImpressionType.StoreIsOpenedAndShown, _initialStoreOpeningContext, ClosePopupLinkedToken);
      if (_closePopupLinkedTokenSource.IsCancellationRequested)
      {
        CancelIfDead();
        return;
      }

      if (!isTabSuccessfullyShown)
      {
        ShowInitialDummy();
        return;
      }

      await _storeTabShownFlowExecutor.ExecuteAsync(this, _currentTab, ViewContext, ClosePopupLinkedToken);
      if (_closePopupLinkedTokenSource.IsCancellationRequested)
      {
        CancelIfDead();
      }
    }

    /// <summary>
    /// Reveals the close button and tab bar before the dummy so the user can still leave or pick
    /// another tab.
    /// </summary>
    private void ShowInitialDummy()
    {
      _popup.ShowCloseButtonAnimated();
      _popup.TabBarComponent.ShowAnimated();
      ShowDummy();
    }

    /// <summary>
    /// Cancelling the linked source stops any tab load or flow in progress; OnStart's checks then
    /// end the controller.
    /// </summary>
    private void OnStoreViewClosing(OperationResult<Unit> storeResult)
    {
      _storeAnalytics.SendStoreIsClosing();
      _closePopupLinkedTokenSource.Cancel();
    }

    protected override void OnDispose()
    {
    }

    /// <summary>
    /// A featured-system payment whose ticket matches UnresolvedProduct triggers a store refresh;
    /// the event is still passed to the base handler either way.
    /// </summary>
    protected override bool HandleEvent(IEvent e)
    {
      if (e is FeaturedSystemPaymentEvent featuredSystemPaymentEvent
        && UnresolvedProduct(featuredSystemPaymentEvent.Ticket))
      {
        OnPurchaseInitiateTransactionFailed();
      }

      return base.HandleEvent(e);
    }

    private void OnPurchaseInitiateTransactionFailed()
    {
      _storeUpdateService.RequestUpdate(StoreUpdatingReason.InitiateTransactionFailed);
    }

    private void OnTabBarComponentTabClicked(StoreTab tab)
    {
      _storeAnalytics.SendStoreTabClicked(tab);
      SwitchTab(tab);
    }

    /// <summary>
    /// The reward popup is shown first; the store is refreshed for the new tier only if the popup
    /// was not closed meanwhile.
    /// </summary>
    private async void OnTierChanged(OneRewardTier _)
    {
      await _oneRewardService.ShowPopupAsync(ClosePopupLinkedToken);

      if (_closePopupLinkedTokenSource.IsCancellationRequested)
      {
        return;
      }

      _storeUpdateService.RequestUpdate(StoreUpdatingReason.UserTierChanged);
    }

    private void OnRecovered(PaymentTicket _)
    {
      _storeUpdateService.RequestUpdate(StoreUpdatingReason.PurchaseRecovered);
    }

    /// <summary>
    /// Opens the loot info of the current tab; nothing happens if that tab has no valid model.
    /// </summary>
    private async void OnInfoButtonClicked()
    {
      if (!_storeModel.TryGetValidTabModel(_currentTab, out StoreTabModel model))
      {
        return;
      }

      await _showStoreInfoPopupCommand.ExecuteAsync(this, model.StoreLootInfoModel, ViewContext, ClosePopupLinkedToken);
    }

    private async void OnPreloaderButtonClicked()
    {
      await _showStorePreloaderCommand.ExecuteAsync(this, _storeModel.PreloaderFeature);
    }

    private void OnSwitchTabRequested(StoreTab tab)
    {
      _storeAnalytics.SendStoreTabSwitchEventReceived(tab);
      SwitchTab(tab);
    }

    /// <summary>
    /// A failed update shows the dummy and keeps the old model. A completed one swaps in the new
    /// model and reloads the current tab with an update-sourced context; it is not treated as a
    /// first opening, so tab loading is measured.
    /// </summary>
    private async void OnStoreUpdated(bool isCompleted, StoreModel storeModel)
    {
      if (!isCompleted)
      {
        ShowDummy();
        return;
      }

      _storeModel = storeModel;

      var storeOpeningContext = StoreOpeningContext.Create(StoreSourceType.StoreUpdated, _currentTab.ToReliableString());
      bool isTabSuccessfullyShown = await TryShowTabAsync(_currentTab, false, StoreImpressionType.StoreTabIsChangedAndShown, storeOpeningContext, ClosePopupLinkedToken);

      if (_closePopupLinkedTokenSource.IsCancellationRequested)
      {
        return;
      }

      if (!isTabSuccessfullyShown)
      {
        ShowDummy();
        return;
      }

      await _storeTabShownFlowExecutor.ExecuteAsync(this, _currentTab, ViewContext, ClosePopupLinkedToken);
    }

    /// <summary>
    /// Looks up the tab in the current model and delegates to the model overload; returns false
    /// when the tab is missing or invalid.
    /// </summary>
    private async Task<bool> TryShowTabAsync(StoreTab tab, bool isFirstOpening, StoreImpressionType storeImpressionType, StoreOpeningContext storeOpeningContext, CancellationToken token)
    {
      bool isTabSuccessfullyShown = _storeModel.TryGetValidTabModel(tab, out StoreTabModel model);
      if (isTabSuccessfullyShown)
      {
        isTabSuccessfullyShown = await TryShowTabAsync(model, isFirstOpening, storeImpressionType, storeOpeningContext, token);
      }
      return isTabSuccessfullyShown;
    }


    /// <summary>
    /// Inside the spinner overlay the old tab controller is removed, the title updated and a new
    /// controller created and awaited until started. After the overlay is gone the loading time is
    /// stopped and content is shown with a token linked to both the tab controller's StopToken and
    /// the caller's token, so display stops if either ends. On first opening no tab measurement is
    /// started here.
    /// </summary>
    private async Task<bool> TryShowTabAsync(StoreTabModel tabModel, bool isFirstOpening, StoreImpressionType storeImpressionType, StoreOpeningContext storeOpeningContext, CancellationToken token)
    {
      StartLoadingTimeMeasurement(isFirstOpening);

      using (_popup.ShowSpinnerOverlay())
      {
        this.RemoveIfNotNull(_currentTabTableController);
        _storePopupViewPresenter.ShowTitle(tabModel);
        _currentTabTableController = CreateAndAddTileController(tabModel, _popup, storeImpressionType, storeOpeningContext);

        bool isStarted = false;

        if (_currentTabTableController != null)
        {
          isStarted = await _currentTabTableController.ControllerStarted;

          if (isFirstOpening)
          {
            FeaturesLoadingMonitoringHelper.TrackFeatureOpened(FeatureNames.FromStoreTab(_currentTab.ToString()), Canvas, _loadingMonitoringEventAggregator);
          }
        }

        // An unsupported tab type leaves the controller null and isStarted false, so it fails here
        // too; the measurement is aborted even on first opening.
        if (token.IsCancellationRequested || !isStarted)
        {
          AbortLoadingTimeMeasurement();
          return false;
        }
      }

      StopLoadingTimeMeasurement(tabModel.Type, isFirstOpening);

      using (CancellationTokenSource tabControllerLinkedToken = CancellationTokenSource.CreateLinkedTokenSource(_currentTabTableController.StopToken, token))
      {
        await _storePopupViewPresenter.ShowContentAsync(_storeModel, tabModel, isFirstOpening,
          tabControllerLinkedToken.Token);
      }

      return true;
    }

    /// <summary>
    /// Builds the shared tile parameters, then picks the controller class by tab type; Credits and
    /// Coins share one class. Any other type returns null, which TryShowTabAsync treats as a failed
    /// show.
    /// </summary>
    private StoreTabControllerBase CreateAndAddTileController(StoreTabModel storeTabModel, IStorePopupView storePopupView, StoreImpressionType storeImpressionType, StoreOpeningContext storeOpeningContext)
    {
      var storeControllerParameters = new StoreTilesControllerParameters
      {
        StoreTabModel = storeTabModel,
        StorePopupView = storePopupView,
        InstrumentationData = new StoreTilesControllerParameters.InstrumentationDataForStoreOpening
        {
          StoreImpressionType = storeImpressionType,
          StoreOpeningContext = storeOpeningContext
        }
      };

      switch (storeTabModel.Type)
      {
        case StoreTab.Credits:
        case StoreTab.Coins:
          return _createControllerCommand.CreateAndAddController<CreditsCoinsTabController, StoreTilesControllerParameters>(
            this, storeControllerParameters);

        case StoreTab.PowerUps:
          return _createControllerCommand.CreateAndAddController<PowerUpsTabController, StoreTilesControllerParameters>(
            this, storeControllerParameters);

        case StoreTab.Boosts:
          return _createControllerCommand.CreateAndAddController<BoostsTabController, StoreTilesControllerParameters>(
            this, storeControllerParameters);

        default:
          return null;
      }
    }

    /// <summary>
    /// Reports the error state, removes the tab controller and shows the dummy for the current tab.
    /// </summary>
    private void ShowDummy()
    {
      _storeAnalytics.SendStoreIsShownWithError(_storeModel);
      this.RemoveIfNotNull(_currentTabTableController);
      _storePopupViewPresenter.ShowDummy(_currentTab);
    }

    /// <summary>
    /// Clicking the current tab does nothing. When a store update is pending or running, this only
    /// waits for it, because OnStoreUpdated will load whatever _currentTab is then; for example,
    /// switching from Coins to PowerUps mid-update sets _currentTab to PowerUps and the update
    /// shows PowerUps.
    /// </summary>
    private async void SwitchTab(StoreTab tab)
    {
      if (_currentTab == tab)
      {
        return;
      }

      _storeAnalytics.SendStoreTabIsChanging(_currentTab, tab);
      StoreTab oldTab = _currentTab;
      _currentTab = tab;

      if (_storeUpdateService.IsUpdateRequestedOrInProgress)
      {
        await _storeUpdateService.WaitForActiveUpdateToCompleteAsync();
        return;
      }

      // The opening context names the tab being left as its source.
      var storeOpeningContext = StoreOpeningContext.Create(StoreSourceType.StoreTabSwitched, oldTab.ToReliableString());
      bool isTabSuccessfullyShown = await TryShowTabAsync(_currentTab, false, StoreImpressionType.StoreTabIsChangedAndShown, storeOpeningContext, ClosePopupLinkedToken);

      if (_closePopupLinkedTokenSource.IsCancellationRequested)
      {
        return;
      }

      if (!isTabSuccessfullyShown)
      {
        // A tab whose sale has expired is refreshed through a store update instead of showing the
        // dummy; the update then reloads the current tab.
        if (_storeModel.TryGetValidTabModel(tab, out StoreTabModel storeTabModel) && storeTabModel.IsSaleExpired)
        {
          _storeUpdateService.RequestUpdate(StoreUpdatingReason.TabWithInvalidSaleChanged);
          return;
        }
        ShowDummy();
        return;
      }

      await _storeTabShownFlowExecutor.ExecuteAsync(this, _currentTab, ViewContext, ClosePopupLinkedToken);
    }

    /// <summary>
    /// True only for a cash ticket whose transaction initiation failed with an ApiResponseException
    /// carrying error code 10002; every other ticket gives false.
    /// </summary>
    private static bool UnresolvedProduct(PaymentTicket paymentTicket)
    {
      if (paymentTicket is CashPaymentTicket paymentCashPaymentTicket
        && paymentCashPaymentTicket.Status == PaymentStatus.InitiateTransactionFailed
        && paymentCashPaymentTicket.InitiateTransactionException is ApiResponseException apiResponseException)
      {
        return apiResponseException.ErrorCode == 10002;
      }

      return false;
    }

    /// <summary>
    /// Tab loading is timed only for switches and updates, not for the first opening.
    /// </summary>
    private void StartLoadingTimeMeasurement(bool isFirstOpening)
    {
      if (isFirstOpening)
      {
        return;
      }

      _storeProfiler.StartTabLoading();
    }

    /// <summary>
    /// The first opening stops the store-wide measurement; later shows stop the tab measurement.
    /// </summary>
    private void StopLoadingTimeMeasurement(StoreTab tab, bool isFirstOpening)
    {
      if (isFirstOpening)
      {
        _storeProfiler.StopStoreLoading(tab);
        return;
      }

      _storeProfiler.StopTabLoading(tab);
    }

    private void AbortLoadingTimeMeasurement()
    {
      _storeProfiler.AbortLoadingTimeMeasurement();
    }

    /// <summary>
    /// Despite the name, a live controller is completed with Unit.Nothing; only a dead one is
    /// cancelled.
    /// </summary>
    private void CancelIfDead()
    {
      if (IsControllerDead)
      {
        Cancel();
        return;
      }

      Complete(Unit.Nothing);
    }
  }
}
