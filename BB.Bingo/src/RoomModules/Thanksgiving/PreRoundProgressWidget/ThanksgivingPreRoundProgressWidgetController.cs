/*
 * Shows a pre-round progress widget and, once it has loaded, a maximized popup that clicking the
 * widget opens. Start loads the widget first and the popup second, and wires the click only when
 * both exist. A card purchase hides and disables the maximize button, whether it happens before or
 * after the widget loads. The birds boost timer is attached to the popup's boost component only
 * while the popup is on screen.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts.Models;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget
{
    internal class ThanksgivingPreRoundProgressWidgetController : ControllerBase
    {
        private readonly IThanksgivingViewsFactory  _viewsFactory;
        private readonly BingoEventAggregator       _eventAggregator;
        private readonly IShowPopupCommand          _showPopupCommand;
        private readonly ThanksgivingRoundModel     _roundModel;
        private readonly IBingoRoomBoostHolder      _boostHolder;
        private readonly ThanksgivingConfig         _config;
        private IThanksgivingPreRoundProgressWidgetView _widget;
        private bool _cardsBought;

        private IThanksgivingPreRoundMaximizedPopupView _popup;

        public ThanksgivingPreRoundProgressWidgetController(IThanksgivingInfoProvider infoProvider, IThanksgivingViewsFactory viewsFactory,
                                                            BingoEventAggregator eventAggregator, IShowPopupCommand showPopupCommand, Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory)
        {
            _viewsFactory = viewsFactory;
            _eventAggregator = eventAggregator;
            _showPopupCommand = showPopupCommand;
            _config = infoProvider.Config;
            _roundModel = infoProvider.RoundModel;
            _boostHolder = boostHolderFactory.Invoke(BoostType.BirdsBoost);
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Null until TryShowWidgetAsync succeeds and after HideWidget.
        /// </summary>
        private bool IsWidgetActive => _widget != null;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Loading is sequential: the popup is requested only after the widget exists, since
        /// without a widget nothing could open it.
        /// </summary>
        protected override async void OnStart()
        {
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            await TryShowWidgetAsync();

            if (IsWidgetActive)
            {
                await TryCreateMaximizedViewPopupAsync();

                // The popup is missing if its creation was cancelled; the widget then stays
                // without a click handler.
                if (_popup != null)
                {
                    _widget.Clicked += OnWidgetClicked;
             
                    // Reapplied here because a purchase may have happened while the popup was
                    // loading.
                    _widget.SetMaximizeButtonEnabled(!_cardsBought);
                    _widget.SetMaximizeButtonVisible(!_cardsBought);
                }
            }
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            if (IsWidgetActive)
            {
                HideWidget();
            }

            // Runs unconditionally; it tolerates a popup that never loaded.
            RemoveMaximizedViewPopup();
        }

        protected override void OnDispose()
        {
            _boostHolder.Dispose();
        }
        
        /// <summary>
        /// The popup field is copied to a local before the await because OnStop may null the field
        /// while the popup is showing; the unsubscribe uses the copy.
        /// </summary>
        private async void OnWidgetClicked()
        {
            _widget.SetMaximizeButtonEnabled(false);
            _boostHolder.SetBoostTimerView(_popup.ContentView.BoostComponent);

            var popup = _popup;
            _popup.ContentScrolled += OnMaximizedViewContentScrolled;
            await _showPopupCommand.ShowPopupAsync(this, _popup, new ThanksgivingPreRoundMaximizedPopupBehavior(_popup));

            // Here the timer has no widget to return to, so it is cleared once the popup closes.
            _boostHolder.ClearBoostTimerView();
            popup.ContentScrolled -= OnMaximizedViewContentScrolled;
            // OnStop may have removed the widget while the popup was open.
            if (IsWidgetActive)
            {
                _widget.SetMaximizeButtonEnabled(true);
            }
        }

        private void OnMaximizedViewContentScrolled(float hProgress, float vProgress)
        {
            UpdateMaximizedViewGrandRewardState(hProgress, true);
        }

        private async Task TryCreateMaximizedViewPopupAsync()
        {
            OperationResult<IThanksgivingPreRoundMaximizedPopupView> result = await _viewsFactory.CreatePreRoundMaximizedPopupViewAsync(_roundModel,
                false, StopToken);

            if (result.IsCancelled)
            {
                return;
            }

            _popup = result.Result;
            _popup.InitProgress(_roundModel.CurrentBalancedProgress, _roundModel.TierModel.Size);

            UpdateMaximizedViewGrandRewardState(_roundModel.CurrentBalancedProgress, false);
        }

        private void RemoveMaximizedViewPopup()
        {
            _popup.DisposeIfNotNull();
            _popup = null;
        }


        /// <summary>
        /// Uses the same threshold as the widget controller: BcsMaximizedFinishVisiblePosition ×
        /// TierModel.Size. It sets the state only when it differs from the current one.
        /// </summary>
        private void UpdateMaximizedViewGrandRewardState(float progress, bool animated)
        {
            var newState = progress >= _config.BcsMaximizedFinishVisiblePosition * _roundModel.TierModel.Size ? GrandRewardState.Finish : GrandRewardState.NotFinish;
            var grandRewardComponent = _popup.ContentView.GrandRewardComponent;

            if (newState != grandRewardComponent.GetState())
            {
                grandRewardComponent.SetState(newState, animated);
            }
        }

        private async Task TryShowWidgetAsync()
        {
            OperationResult<IThanksgivingPreRoundProgressWidgetView> result = await _viewsFactory.CreatePreRoundProgressWidgetViewAsync(_roundModel, StopToken);

            if (result.IsCancelled)
            {
                return;
            }

            _widget = result.Result;

            // Applies a purchase that happened while the widget was loading.
            if (_cardsBought)
            {
                _widget.SetMaximizeButtonEnabled(false);
                _widget.SetMaximizeButtonVisible(false);
            }

            Canvas.AddChild(_widget);
        }

        private void HideWidget()
        {
            _widget.Clicked -= OnWidgetClicked;
            Canvas.RemoveChild(_widget);
            _widget = null;
        }

        /// <summary>
        /// The card count is ignored; the purchase flag never resets.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            _cardsBought = true;
            
            if (IsWidgetActive)
            {
                _widget.SetMaximizeButtonEnabled(false);
                _widget.SetMaximizeButtonVisible(false);
            }
        }
    }
}
