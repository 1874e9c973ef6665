/*
 * Controls a piggy badge tooltip shown over the pre-game card selection rack. OnStart creates the
 * tooltip view asynchronously, fills it with the current piggy info and may show it at once. Only
 * after that does it subscribe to piggy data updates, card buying, purchase-bundles mode switches
 * and end-of-round completion. The mode-selector tooltip provider decides whether the tooltip
 * appears at start, on a mode switch or after a round. Each showing is recorded in the piggy
 * settings under the current city id.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Tooltips;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.Piggy.Common;
using BB.Bingo.RoomModules.Piggy.BffBadge.Views;
using BB.Controllers;
using BB.Features.Piggy.Common.Data;
using BB.MonosyneExt;
using BB.UI.Controls;

namespace BB.Bingo.RoomModules.Piggy.BffBadge
{
  internal class PiggyPreGameBffBadgeController: ControllerBase
  {
    private readonly IBingoSession _session;
    private readonly IPiggyService _piggyService;
    private readonly IPiggySettings _piggySettings;
    private readonly IBingoRoomLayoutView _roomLayoutView;
    private readonly IPiggyBingoViewsFactory _viewsFactory;
    private readonly PiggyEventsAggregator _piggyEventsAggregator;
    private readonly BingoEventAggregator _bingoEventAggregator;
    private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
    private readonly IPiggyModuleInfoProvider _piggyModuleInfoProvider;
    private readonly IModeSelectorTooltipProvider _modeSelectorTooltipProvider;

    /// <summary>
    /// Last known purchase-bundles mode index, used to tell whether a mode switch moved to a higher
    /// index.
    /// </summary>
    private int _currentModeIndex;

    private Monosyne.Scene.V3.ContainerNode _container;
    private IPiggyBffBadgeTooltip _badgeTooltip;

    public PiggyPreGameBffBadgeController(
      IBingoSession session,
      IPiggyService piggyService,
      IPiggySettings piggySettings,
      IBingoRoomLayoutView roomLayoutView,
      IPiggyBingoViewsFactory viewsFactory,
      PiggyEventsAggregator piggyEventsAggregator,
      BingoEventAggregator bingoEventAggregator,
      IBffModuleInfoProvider bffModuleInfoProvider,
      IPiggyModuleInfoProvider piggyModuleInfoProvider,
      IModeSelectorTooltipProvider modeSelectorTooltipProvider)
    {
      _session = session;
      _piggyService = piggyService;
      _piggySettings = piggySettings;
      _roomLayoutView = roomLayoutView;
      _viewsFactory = viewsFactory;
      _piggyEventsAggregator = piggyEventsAggregator;
      _bingoEventAggregator = bingoEventAggregator;
      _bffModuleInfoProvider = bffModuleInfoProvider;
      _piggyModuleInfoProvider = piggyModuleInfoProvider;
      _modeSelectorTooltipProvider = modeSelectorTooltipProvider;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override async void OnStart()
    {
      var token = StopToken;
      var result = await _viewsFactory.CreateBffBadgeAsync(token);
      // On cancellation the method returns before subscribing, so none of the handlers run for
      // this start.
      if (token.IsCancellationRequested || result.IsCancelled)
        return;

      _container = _roomLayoutView
        .GetPurchaseBundlesView()
        .GetOverCardSelectionRackPlaceholder(0);

      _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
      _badgeTooltip = result.Result;
      _badgeTooltip.SetData(_piggyService.Info);

      if (_modeSelectorTooltipProvider.IsActiveOnStart(ModeSelectorTooltipType.Piggy))
        ShowTooltip();

      // Subscriptions come after _badgeTooltip is assigned, so the handlers that call into it find
      // the tooltip already set.
      _piggyEventsAggregator.DataUpdated.Subscribe(OnPiggyDataUpdated);
      _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
      _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
      _bingoEventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundSummaryFlowCompleted);
    }

    protected override void OnStop()
    {
      _piggyEventsAggregator.DataUpdated.Unsubscribe(OnPiggyDataUpdated);
      _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
      _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
      _bingoEventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundSummaryFlowCompleted);
      _badgeTooltip.DisposeIfNotNull();
    }

    protected override void OnDispose()
    {
    }
    
    /// <summary>
    /// Buying cards hides the tooltip without disposing it, so a later trigger can show it again.
    /// </summary>
    private void OnCardsBuying(int cards) => _badgeTooltip.Hide();

    private void ShowTooltip()
    {
      _badgeTooltip.Show(_container);
      _piggySettings.RedeemBffTooltipShowing(_session.City.Id);
    }

    private void OnPiggyDataUpdated(PiggyDataUpdateArgs args) => _badgeTooltip.SetData(args.Info);

    private void OnPurchaseBundlesModeSwitched(int index)
    {
      // The second argument is true when the new index is higher than the previous one, so
      // switching from mode 0 to 2 passes true and from 2 to 0 passes false. The index is stored
      // afterwards so the next switch compares against this one.
      if (_modeSelectorTooltipProvider.IsActiveOnModeSwitched(ModeSelectorTooltipType.Piggy, _currentModeIndex < index))
        ShowTooltip();

      _currentModeIndex = index;
    }

    private void OnEndRoundSummaryFlowCompleted()
    {
      // When the provider allows it, the tooltip is shown and the piggy module's bingo info is
      // switched on.
      if (_modeSelectorTooltipProvider.IsActiveOnEndRound(ModeSelectorTooltipType.Piggy))
      {
        ShowTooltip();
        _piggyModuleInfoProvider.BingoInfo.IsEnabled = true;
      }
    }
  }
}
