/*
 * Creates a small pre-round mode widget and a maximized progress popup view through the Catch and
 * Fire views factory, using the mode bounds read from the module info provider at initialization.
 * Start loads both views in parallel, places the small one over the card selection rack, then
 * listens for its clicks and for purchase-bundle mode switches. A click refreshes path progress in
 * the maximized view and opens it as a popup. A mode switch plays a forward or backward transition
 * on the small widget and records the new index. Stop disposes the maximized view, removes the
 * small widget and unsubscribes, but only when the small widget was created.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Communication.Analytics;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.PreRound.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Utils.Showing;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound
{
    /// <summary>
    /// Pre-round widget showing the selected mode; a click opens the maximized progress map as a
    /// popup.
    /// </summary>
    internal class CatchAndFirePreRoundBffWidgetController : ControllerBase
    {
        private readonly ICatchAndFireViewsFactory _catchAndFireViewsFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly CatchAndFireConfig _config;
        private readonly CatchAndFireRoundModel _roundModel;
        private readonly ICatchAndFireAnalytics _catchAndFireAnalytics;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactory;

        /// <summary>
        /// Compared with each incoming switched index to choose the transition direction, then
        /// overwritten with that index.
        /// </summary>
        private int _currentModeIndex;
        /// <summary>
        /// Null until the view loads, and null again after HideWidget; IsWidgetActive is derived
        /// from it.
        /// </summary>
        private ICatchAndFirePreRoundBffWidgetView _bffWidgetView;
        private int _maxModeIndex;
        /// <summary>
        /// Stays null if loading was cancelled or the controller died, and is reset to null when
        /// removed on stop.
        /// </summary>
        private ICatchAndFirePreRoundMaximizedWidgetView _maximizedWidgetView;

        public CatchAndFirePreRoundBffWidgetController(
            ICatchAndFireViewsFactory catchAndFireViewsFactory,
            ICatchAndFireInfoProvider catchAndFireInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            ICatchAndFireAnalytics catchAndFireAnalytics,
            IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator eventAggregator,
            IShowPopupCommand showPopupCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactory)
        {
            _catchAndFireViewsFactory = catchAndFireViewsFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _catchAndFireAnalytics = catchAndFireAnalytics;
            // Config and round model are read from the provider once, here, and kept for the
            // controller's lifetime.
            _config = catchAndFireInfoProvider.Config;
            _roundModel = catchAndFireInfoProvider.RoundModel;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _eventAggregator = eventAggregator;
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
        }

        public override bool HasFastInitialization => true;
        private bool IsWidgetActive => _bffWidgetView != null;
        private bool IsMaximizedWidgetActive => _maximizedWidgetView != null;

        protected override void OnInitialize()
        {
            // Stored as a count, one more than the highest index, and passed to the widget
            // factory.
            _maxModeIndex = _bffModuleInfoProvider.GetMaxModeIndex() + 1;
            _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
        }

        protected override async void OnStart()
        {
            // Both views load in parallel; events are hooked up only if the small widget exists
            // and the controller is still alive.
            await Task.WhenAll(ShowBffWidgetViewAsync(), CreateMaximizedWidgetViewAsync());
            if (IsControllerAlive && IsWidgetActive)
            {
                _bffWidgetView.Clicked += OnWidgetClicked;
                // The switch handler calls methods on _bffWidgetView, so it is subscribed only
                // once that view exists.
                _eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            }
        }

        protected override void OnStop()
        {
            // Mirrors the condition OnStart used to hook events, so Stop undoes only what was set
            // up.
            if (IsWidgetActive)
            {
                // The maximized view may have failed to load even when the small widget loaded.
                if (IsMaximizedWidgetActive)
                {
                    RemoveMaximizedWidgetView();
                }

                // Unhooks Clicked, detaches the view from its placeholder and clears the
                // reference.
                HideWidget();
                _eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            }
        }

        protected override void OnDispose()
        {
        }

        private async void OnWidgetClicked()
        {
            // Analytics are sent on every click, before the popup is shown.
            _catchAndFireAnalytics.SendPreRoundMaximizedModEvent();
            // Progress is refreshed on each open, so the popup reflects the current level.
            UpdateProgressInMaximizedView();
            // The popup fades in and closes when the player taps outside it.
            await _showPopupCommand.ShowPopupAsync(
                this,
                _maximizedWidgetView,
                _showingBehaviorFactory.Invoke()
                    .WithFade()
                    .WithCancelOnTapOutside()
                    .Create()
            );
        }

        private void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            // Switching to a lower index plays the backward item transition; an equal or higher
            // index plays the forward one.
            if (_currentModeIndex > modeIndex)
            {
                _bffWidgetView.ShowPreviousFlyItem(modeIndex);
            }
            else
            {
                _bffWidgetView.ShowNextFlyItem(modeIndex);
            }

            // Recorded after the transition so the next switch compares against this mode.
            _currentModeIndex = modeIndex;
        }

        private async Task ShowBffWidgetViewAsync()
        {
            IOperationResult<ICatchAndFirePreRoundBffWidgetView> result =
                await _catchAndFireViewsFactory.CreatePreRoundBffWidgetViewAsync(_maxModeIndex, StopToken);
            // A view that finished loading after a cancel or after the controller died is disposed
            // here instead of being kept.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            _bffWidgetView = result.Result;

            // Placed over the card selection rack at placeholder 1.
            _bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(1)
                .AddChild(_bffWidgetView);
        }

        private void HideWidget()
        {
            // The click handler is removed before detaching so a detached view no longer calls
            // back into the controller.
            _bffWidgetView.Clicked -= OnWidgetClicked;
            _bffWidgetView.RemoveFromParent();
            _bffWidgetView = null;
        }

        private async Task CreateMaximizedWidgetViewAsync()
        {
            IOperationResult<ICatchAndFirePreRoundMaximizedWidgetView> maximizedWidgetResult =
                await _catchAndFireViewsFactory.CreatePreRoundMaximizedWidgetViewAsync(_roundModel, _config, StopToken);
            if (maximizedWidgetResult.IsCancelled || IsControllerDead)
            {
                maximizedWidgetResult.DisposeIfCompleted();
                return;
            }

            _maximizedWidgetView = maximizedWidgetResult.Result;
        }

        private void UpdateProgressInMaximizedView()
        {
            CatchAndFireLevelModel levelModel = _roundModel.CurrentLevelModel;
            // Progress is pushed only in the path phase; otherwise the popup keeps whatever
            // progress it last showed.
            if (levelModel.IsPathPhase)
            {
                // Integer division is done first; for example, length 10 with 4 milestones and 3
                // per page gives 10 / 5 * 3 = 6.
                int outdatedMilestonesCount = levelModel.Length / (levelModel.Milestones.Count + 1) *
                                              _config.MilestonesPerPageCount;
                // Passes the current progress, the level length, the outdated milestone count and
                // the phase flag to the scrollable map.
                _maximizedWidgetView.TierContentView.ScrollableMapComponent.SetupProgress(
                    _roundModel.CurrentLevelProgress, levelModel.Length, outdatedMilestonesCount,
                    levelModel.IsPathPhase);
            }
        }

        private void RemoveMaximizedWidgetView()
        {
            // The reference is cleared after disposal so IsMaximizedWidgetActive reports false
            // from then on.
            _maximizedWidgetView.DisposeIfNotNull();
            _maximizedWidgetView = null;
        }
    }
}
