/*
 * Drives the pre-round progress widget of the catch-and-fire module. On start it loads the widget
 * and an overlay for the card-selection rack in parallel, attaches them to the canvas and the
 * purchase-bundles layout, and then listens for bundle mode switches. When the mode index rises,
 * it plays a fly-item animation from the overlay to the widget, cancelling any flight still
 * running. Clicks toggle the widget between collapsed and expanded, refreshing map progress before
 * it expands. The flight token source, the last flight task and the current mode index are shared
 * by the event handlers, and stopping detaches both views.
 */
using Ioc;
using Monosyne;
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.PreRound.Views;
using BB.Utils;
using BB.Controllers;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Core;
using BB.Bingo.RoomModules.CatchAndFire.Common.Communication.Analytics;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound
{
  internal class CatchAndFirePreRoundProgressWidgetController : ControllerBase
  {
    private readonly ICatchAndFireViewsFactory _viewsFactory;
    private readonly CatchAndFireRoundModel _roundModel;
    private readonly BingoEventAggregator _eventAggregator;
    private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
    private readonly ICatchAndFireAnimator _catchAndFireAnimator;
    private readonly IBingoRoomLayoutView _bingoRoomLayout;
    private readonly CatchAndFireConfig _config;
    private readonly ICatchAndFireAnalytics _catchAndFireAnalytics;

    /// <summary>
    /// Null until loaded in OnStart and again after HideWidget; together with
    /// _bffOverCardSelectionView it decides IsWidgetActive.
    /// </summary>
    private ICatchAndFirePreRoundProgressWidgetView _widget;
    private ICatchAndFireBffOverCardSelectionView _bffOverCardSelectionView;
    private ICatchAndFirePreRoundFlyItemView _flyItemView;
    private IFramePulse _framePulse;
    /// <summary>
    /// Created from StopToken only after both views have loaded, and cancelled by CancelFlightItem
    /// to abort a flight in progress.
    /// </summary>
    private RepeatableLinkedCancellationTokenSource _flyItemAnimationTokenSource;
    /// <summary>
    /// Starts completed so CancelFlightItem does nothing before the first flight; afterwards it
    /// holds the latest flight, so a cancel is issued only while that flight runs.
    /// </summary>
    private Task _changeFlyItemAnimationTask = Task.CompletedTask;
    /// <summary>
    /// Seeded in OnInitialize and compared with each switched index, so only a move to a higher
    /// mode plays a flight.
    /// </summary>
    private int _currentModeIndex;

    public CatchAndFirePreRoundProgressWidgetController(ICatchAndFireViewsFactory viewsFactory,
                                                        ICatchAndFireInfoProvider catchAndFireInfoProvider,
                                                        BingoEventAggregator eventAggregator,
                                                        IBffModuleInfoProvider bffModuleInfoProvider,
                                                        ICatchAndFireAnimator catchAndFireAnimator,
                                                        IBingoRoomLayoutView bingoRoomLayout,
                                                        ICatchAndFireAnalytics catchAndFireAnalytics)
    {
      _viewsFactory = viewsFactory;
      _eventAggregator = eventAggregator;
      _bffModuleInfoProvider = bffModuleInfoProvider;
      _catchAndFireAnimator = catchAndFireAnimator;
      _bingoRoomLayout = bingoRoomLayout;
      _catchAndFireAnalytics = catchAndFireAnalytics;
      _roundModel = catchAndFireInfoProvider.RoundModel;
      _config = catchAndFireInfoProvider.Config;
    }

    public override bool HasFastInitialization => true;

    private bool IsWidgetActive => _widget != null && _bffOverCardSelectionView != null;

    protected override void OnInitialize()
    {
      _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
      _framePulse = NodeUtils.GetFramePulse(Canvas);
    }

    protected override async void OnStart()
    {
      // Both views load concurrently; the controller may stop during the awaits, and a cancelled
      // load leaves its field null.
      await Task.WhenAll(ShowWidgetAsync(), AddBffOverCardSelectionViewAsync());
      if (IsControllerDead || !IsWidgetActive)
      {
        return;
      }

      // Subscribing only after the token source exists keeps mode-switch handlers from reaching a
      // null source.
      _flyItemAnimationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);
      _eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
    }

    protected override void OnStop()
    {
      // Hiding and disposing happen only when both views were attached; unsubscribing runs in
      // every case.
      if (IsWidgetActive)
      {
        HideWidget();
        RemoveBffOverCardSelectionView();
        _flyItemAnimationTokenSource.Dispose();
        _flyItemAnimationTokenSource = null;
      }
      _eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
    }

    protected override void OnDispose()
    {
    }

    private async void OnPurchaseBundlesModeSwitched(int modeIndex)
    {
      // Example: with the current index at 1, a switch to 2 plays a flight; a later switch from 2
      // to 0 only records 0.
      var shouldShowFlyItemAnimation = modeIndex > _currentModeIndex;
      _currentModeIndex = modeIndex;

      // Any running flight is cancelled on every switch, including a downward one.
      CancelFlightItem();
      if (shouldShowFlyItemAnimation)
      {
        await ShowFlyItemAnimationAsync();
      }
    }

    private async void OnWidgetClicked()
    {
      CancelFlightItem();

      // The view flips Collapsed before its animation starts, so a second click during an
      // animation toggles back.
      if (_widget.Collapsed)
      {
        // Expanding sends analytics and refreshes the map progress before the unwrap animation, so
        // the map opens with current values.
        _catchAndFireAnalytics.SendPreRoundMaximizedModEvent();
        UpdateProgressInMaximizedView();
        await _widget.UncollapseAsync();
      }
      else
      {
        await _widget.CollapseAsync();
      }
    }

    private async Task ShowFlyItemAnimationAsync()
    {
      // The fly view is built for the current mode with the flight token, so a cancel during
      // loading returns before anything is shown.
      var operation = await _viewsFactory.CreatePreRoundFlyItemViewAsync(
        _currentModeIndex, _flyItemAnimationTokenSource.Token);
      if (operation.IsCancelled)
      {
        return;
      }

      // The using block disposes the fly view once the animation finishes, is cancelled or throws.
      using (_flyItemView = operation.Result)
      {
        var isPathPhase = _roundModel.CurrentLevelModel.IsPathPhase;
        // The task is stored before it is awaited, so CancelFlightItem can see that a flight is
        // running.
        _changeFlyItemAnimationTask = _catchAndFireAnimator.ShowFlyPreRoundItemViewAsync(
          _flyItemView, _bffOverCardSelectionView, _widget, _framePulse, isPathPhase, _flyItemAnimationTokenSource.Token);
        await _changeFlyItemAnimationTask;
      }
    }

    private async Task AddBffOverCardSelectionViewAsync()
    {
      var operation = await _viewsFactory.CreateBffOverCardSelectionViewAsync(StopToken);
      if (operation.IsCancelled)
      {
        return;
      }

      // If the controller died while loading, the new view is disposed instead of attached.
      _bffOverCardSelectionView = operation.Result;
      if (IsControllerDead)
      {
        _bffOverCardSelectionView.Dispose();
        return;
      }

      // The overlay goes into the first over-card-selection rack placeholder of the
      // purchase-bundles view.
      _bingoRoomLayout.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0).AddChild(_bffOverCardSelectionView);
    }

    private async Task ShowWidgetAsync()
    {
      var operation = await _viewsFactory.CreatePreRoundProgressWidgetViewAsync(_roundModel, _config, StopToken);
      if (operation.IsCancelled)
      {
        return;
      }

      _widget = operation.Result;
      if (IsControllerDead)
      {
        _widget.Dispose();
        return;
      }

      _widget.Clicked += OnWidgetClicked;
      Canvas.AddChild(_widget);
    }

    private void HideWidget()
    {
      _widget.Clicked -= OnWidgetClicked;
      Canvas.RemoveChild(_widget);
      _widget = null;
    }

    private void RemoveBffOverCardSelectionView()
    {
      _bffOverCardSelectionView.RemoveFromParent();
      _bffOverCardSelectionView = null;
    }

    public void UpdateProgressInMaximizedView()
    {
      // Only the path phase updates the map; in the other phase the map is left as it was.
      var currentLevelModel = _roundModel.CurrentLevelModel;

      if (currentLevelModel.IsPathPhase)
      {
        var length = currentLevelModel.Length;
        // The level length is split into one more segment than there are milestones, and a page
        // covers MilestonesPerPageCount segments. Example: length 100, 3 milestones and 2 per page
        // give 100 / 4 * 2 = 50.
        var maxProgress = length / (currentLevelModel.Milestones.Count + 1) * _config.MilestonesPerPageCount;
        _widget.TierContentView.ScrollableMapComponent.SetupProgress(
          _roundModel.CurrentLevelProgress, length, maxProgress, currentLevelModel.IsPathPhase);
      }
    }

    public void CancelFlightItem()
    {
      // No cancel is issued when the last flight has already completed.
      if (!_changeFlyItemAnimationTask.IsCompleted)
      {
        _flyItemAnimationTokenSource.Cancel();
      }
    }
  }
}
