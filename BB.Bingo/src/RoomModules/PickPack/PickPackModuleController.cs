/*
 * Drives the pick-pack module inside a bingo room by loading its asset bundles and showing a
 * buy-card indicator badge and, when the info model asks for it, a pre-round balance widget. Both
 * are created when the room basis is activated and again when a round summary starts. They are
 * removed when cards are bought or the controller stops. Subscriptions are added in OnStart and
 * removed in OnStop. Each child controller is kept in a field so it can be removed before a
 * replacement is added.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.PickPack.BuyCardIndicator;
using BB.Bingo.RoomModules.PickPack.Common;
using BB.Bingo.RoomModules.PickPack.PreRound;
using BB.Commands;
using BB.Controllers;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.PickPack
{
  internal class PickPackModuleController : ModuleControllerBase
  {
    private readonly BingoEventAggregator _eventAggregator;
    private readonly IPickPackInfoProvider _infoProvider;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IBingoRoomLayoutView _roomLayoutView;
    private readonly ILoader _moduleAssetsLoader;
    private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

    private PickPackBuyCardIndicatorController _buyCardIndicatorController;
    private PickPackPreRoundBalanceWidgetController _balanceWidgetController;

    public PickPackModuleController(
      BingoEventAggregator eventAggregator, 
      IPickPackInfoProvider infoProvider, 
      ICreateControllerCommand createControllerCommand,
      IBingoRoomLayoutView roomLayoutView,
      IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder, 
      IPickPackPathResolver pickPackPathResolver, 
      IPickPackInfoProvider pickPackInfoProvider,
      IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
    {
      _eventAggregator = eventAggregator;
      _infoProvider = infoProvider;
      _createControllerCommand = createControllerCommand;
      _roomLayoutView = roomLayoutView;
      _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;

      // The loader covers this module's id plus the optional bundle ids the path resolver reports,
      // and OnLoadAsync runs it.
      _moduleAssetsLoader = moduleAssetsLoaderBuilder
        .ForModule(pickPackInfoProvider.Id)
        .WithOptionalBundles(pickPackPathResolver.GetOptionalBundleIds())
        .Build();
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize() { }

    protected override void OnStart()
    {
      _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
      _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
    }

    protected override void OnStop()
    {
      _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
      _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);

      DeactivateIndicatorBadge();
      DeactivateBalanceWidget();
    }

    protected override void OnDispose() { }

    protected override async Task OnLoadAsync(CancellationToken token)
    {
      await base.OnLoadAsync(token);

      // Skips starting the asset load when the token was already cancelled during the base load.
      if (token.IsCancellationRequested)
        return;

      await _moduleAssetsLoader.LoadAsync(token);
    }

    /// <summary>
    /// Returning true marks RoomBasisWasActivated as handled here, so the base handler never sees
    /// it, and every other event falls through to the base.
    /// </summary>
    protected override bool HandleEvent(IEvent e)
    {
      if (e is RoomBasisWasActivated)
      {
        ActivateIndicatorBadge();
        ActivateBalanceWidget();
        return true;
      }

      return base.HandleEvent(e);
    }

    private void OnRoundCompleted()
    {
      // The badge is re-shown only while the info model's end date is still in the future, while
      // the balance widget is re-activated regardless, subject to its own AddBffWidget check.
      if (_infoProvider.InfoModel.EndDate > Time.Now)
        ActivateIndicatorBadge();

      ActivateBalanceWidget();
    }

    /// <summary>
    /// The bought-card count is ignored, and any purchase removes both the badge and the balance
    /// widget.
    /// </summary>
    private void OnCardsBought(int _)
    {
      DeactivateIndicatorBadge();
      DeactivateBalanceWidget();
    }

    /// <summary>
    /// Each call removes any earlier controller before creating a new one.
    /// </summary>
    private void ActivateIndicatorBadge()
    {
      DeactivateIndicatorBadge();
      // The badge controller is attached under the placeholder at index 0 of the purchase bundles
      // view's over-card-selection rack.
      _buyCardIndicatorController = _createControllerCommand.CreateAndAddController<PickPackBuyCardIndicatorController>(
        this, null, ViewContext, 
        _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0));
    }

    private void DeactivateIndicatorBadge()
    {
      this.RemoveIfNotNull(_buyCardIndicatorController, true);
      _buyCardIndicatorController = null;
    }

    private async void ActivateBalanceWidget()
    {
      if (_infoProvider.InfoModel.AddBffWidget)
      {
        // The presenter is initialized with the controller's stop token before any widget is
        // created. After the await, the method gives up if initialization did not succeed or the
        // controller died while waiting.
        await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
        if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
          return;

        // Removes any widget left from an earlier activation before the new one is created under
        // the presenter's placeholder.
        this.RemoveIfNotNull(_balanceWidgetController, true);
        _balanceWidgetController =
          _createControllerCommand.CreateAndAddController<PickPackPreRoundBalanceWidgetController>(this,
            null, ViewContext, _preGameRackEventWidgetWrapPresenter.Placeholder);
      }
    }

    private void DeactivateBalanceWidget()
    {
      this.RemoveIfNotNull(_balanceWidgetController, true);
      _balanceWidgetController = null;
      // The presenter is disposed along with the widget, so the next activation calls
      // InitializeAsync on it again.
      _preGameRackEventWidgetWrapPresenter.Dispose();
    }
  }
}
