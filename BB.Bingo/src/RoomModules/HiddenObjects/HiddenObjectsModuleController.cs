/*
 * Manages the hidden-objects widgets of a bingo room as child controllers. A buy-card indicator
 * sits over the card selection rack. Depending on the info model's widget type, there is also
 * either a start-mini-game badge inside the pre-game rack event widget or a top widget over the
 * room. Widgets are created when the room basis is activated, or when a round summary starts and
 * the event is not expired. The indicator and badge are removed when cards are bought or the
 * controller stops, and the top widget is removed when the user's round starts. Creating the badge
 * or top widget requires the priority item registered in OnInitialize to be top priority. Module
 * assets are loaded in OnLoadAsync.
 */
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.HiddenObjects.BuyCardIndicator;
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Bingo.RoomModules.HiddenObjects.PreRoundTopWidget;
using BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using System.Threading;
using System.Threading.Tasks;
using ILoader = BB.Bingo.Common.Interfaces.ILoader;

namespace BB.Bingo.RoomModules.HiddenObjects;

internal class HiddenObjectsModuleController : ModuleControllerBase
{
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IBingoRoomLayoutView _roomLayoutView;
    private readonly BingoEventAggregator _eventAggregator;
    private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
    private readonly IHiddenObjectsInfoProvider _infoProvider;
    private readonly ILoader _moduleAssetsLoader;

    private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

    /// <summary>
    /// Child controllers currently shown. Each is null while its widget is absent, and each
    /// Deactivate method removes it and resets it to null.
    /// </summary>
    private ControllerBase? _topWidgetController;
    private ControllerBase? _buyCardIndicatorController;
    private ControllerBase? _startMiniGameBadgeController;

    /// <summary>
    /// Registered in OnInitialize and unregistered in OnDispose. ActivateStartMiniGameController
    /// checks it before creating anything.
    /// </summary>
    private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority>? _startMiniGameBadgePriorityItem;

    public HiddenObjectsModuleController(ICreateControllerCommand createControllerCommand,
        IBingoRoomLayoutView roomLayoutView,
        BingoEventAggregator eventAggregator,
        IBingoRoomPriorityService bingoRoomPriorityService,
        IHiddenObjectsInfoProvider infoProvider,
        IHiddenObjectsPathResolver pathResolver,
        IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
        IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
    {
        _createControllerCommand = createControllerCommand;
        _roomLayoutView = roomLayoutView;
        _eventAggregator = eventAggregator;
        _bingoRoomPriorityService = bingoRoomPriorityService;
        _infoProvider = infoProvider;
        _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;
        // The loader is built once from the module id and the path resolver's bundles. It is run
        // only in OnLoadAsync.
        _moduleAssetsLoader = moduleAssetsLoaderBuilder
            .ForModule(infoProvider.Id)
            .WithBundlesContainer(pathResolver)
            .Build();
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
        // Claims the "PurchaseBundlesRackRightTop" slot with the HiddenObjects priority. Whether
        // this module may show a widget is later decided by IsTopPriority on the returned item.
        _startMiniGameBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<SelectBundlesRackRightTopBadgePriority>(
                "PurchaseBundlesRackRightTop", SelectBundlesRackRightTopBadgePriority.HiddenObjects,
                useDisable: true);
    }

    protected override async Task OnLoadAsync(CancellationToken token)
    {
        await base.OnLoadAsync(token);
        // If cancellation arrived during the base load, the module's own assets are not loaded.
        if (token.IsCancellationRequested)
            return;

        await _moduleAssetsLoader.LoadAsync(token);
    }

    protected override void OnStart()
    {
        // Each subscription uses a method group, so the identical Unsubscribe calls in OnStop
        // detach the same handlers.
        _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
        _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
        _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
    }

    protected override void OnStop()
    {
        _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
        _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
        _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);

        // Stopping removes the badge and indicator. The top widget is only removed from
        // OnUserRoundStarting.
        DeactivateStartMiniGameController();
        DeactivateIndicatorBadge();
    }

    protected override void OnDispose()
    {
        _bingoRoomPriorityService.UnregisterItem(_startMiniGameBadgePriorityItem);
    }

    protected override bool HandleEvent(IEvent e)
    {
        switch (e)
        {
            // Room basis activation shows the widgets and reports the event as handled. Every
            // other event falls through to the base handler.
            case RoomBasisWasActivated:
                ActivateBuyCardIndicatorBadge();
                ActivateStartMiniGameController();
                return true;
            default:
                return base.HandleEvent(e);
        }
    }

    private void OnRoundCompleted()
    {
        // After a round summary, an expired event gets no new widgets. Those removed on card
        // purchase stay gone.
        if (!_infoProvider.InfoModel.IsExpired)
        {
            ActivateBuyCardIndicatorBadge();
            ActivateStartMiniGameController();
        }
    }

    /// <summary>
    /// The bought-card count is ignored. Any purchase hides the badge and the indicator.
    /// </summary>
    private void OnCardsBought(int _)
    {
        DeactivateStartMiniGameController();
        DeactivateIndicatorBadge();
    }

    private void OnUserRoundStarting()
    {
        DeactivateTopWidgetController();
    }

    private void ActivateBuyCardIndicatorBadge()
    {
        // Removes any existing indicator first, so repeated activations leave only one.
        DeactivateIndicatorBadge();
        _buyCardIndicatorController = _createControllerCommand
            .CreateAndAddController<HiddenObjectsBuyCardIndicatorController>(
                this,
                viewContext: ViewContext,
                rootPlaceholder: _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder());
    }

    /// <summary>
    /// async void, so it is started fire-and-forget from the event handlers and callers cannot
    /// await it or observe its exceptions. If another item holds top priority, neither the badge
    /// nor the top widget is created.
    /// </summary>
    private async void ActivateStartMiniGameController()
    {
        if (!_bingoRoomPriorityService.IsTopPriority(_startMiniGameBadgePriorityItem))
            return;

        if (_infoProvider.InfoModel.WidgetType == PreRoundWidgetType.PrizeDriveEvent)
        {
            await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
            // The controller may have been stopped or disposed while awaiting, and the presenter
            // may have failed to initialize. In either case, no badge is created.
            if (!(_preGameRackEventWidgetWrapPresenter.IsInitialized && !IsControllerDead))
                return;

            // Removes a badge left from an earlier activation, since both room activation and
            // round-summary start can reach this point.
            this.RemoveIfNotNull(_startMiniGameBadgeController, true);
            _startMiniGameBadgeController = _createControllerCommand
                .CreateAndAddController<HiddenObjectsStartMiniGameBadgeController>(
                    this, viewContext: ViewContext,
                    rootPlaceholder: _preGameRackEventWidgetWrapPresenter.Placeholder);
        }
        else
        {
            // Non-PrizeDriveEvent widget types get the top widget over the middle of the room
            // instead of a badge.
            _topWidgetController = _createControllerCommand
                .CreateAndAddController<HiddenObjectsPreRoundTopWidgetController>(
                    this,
                    rootPlaceholder: _roomLayoutView.OverRoomMidPlaceholder,
                    viewContext: ViewContext);
        }
    }

    private void DeactivateIndicatorBadge()
    {
        this.RemoveIfNotNull(_buyCardIndicatorController, true);
        _buyCardIndicatorController = null;
    }

    private void DeactivateTopWidgetController()
    {
        this.RemoveIfNotNull(_topWidgetController, true);
        _topWidgetController = null;
    }

    private void DeactivateStartMiniGameController()
    {
        this.RemoveIfNotNull(_startMiniGameBadgeController, true);
        _startMiniGameBadgeController = null;
        // Also disposes the rack event widget wrap presenter, which the next badge activation
        // initializes again before placing a new badge.
        _preGameRackEventWidgetWrapPresenter.Dispose();
    }
}
