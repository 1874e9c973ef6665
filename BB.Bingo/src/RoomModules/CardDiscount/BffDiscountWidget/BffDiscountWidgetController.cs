/*
 * Places the card discount widget on the canvas and keeps its state in step with the current mode.
 * OnStart creates the view asynchronously and fills it from the widget model. It then adds the
 * view to the canvas, starts a check repeated with a 1000 timeout, and subscribes to mode
 * switches. OnStop undoes the subscription, the check and the canvas placement. The check
 * reschedules itself until the model reports expiry, and a mode switch updates the view only when
 * the widget status differs between the old mode and the new one.
 */
using System;
using BB.Assets;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget.Views;
using BB.Bingo.RoomModules.CardDiscount.Common;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Controllers;
using BB.Utils;
using Monosyne.Actions;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget
{
    internal class BffDiscountWidgetController : ControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ICardDiscountViewsFactory _cardDiscountViewsFactory;
        private readonly ICardDiscountInfoProvider _cardDiscountInfoProvider;
        private IBffDiscountWidgetView _bffDiscountWidgetView;
        /// <summary>
        /// Starts as an empty action so the field is never null; each check replaces it with the
        /// newly scheduled action, so OnStop ends whichever action is still pending.
        /// </summary>
        private AbstractIntervalAction _checkTimerAction = new EmptyIntervalAction(0);

        public BffDiscountWidgetController(
            IBffModuleInfoProvider bffModuleInfoProvider,
            ICardDiscountViewsFactory cardDiscountViewsFactory,
            ICardDiscountInfoProvider cardDiscountInfoProvider)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _cardDiscountViewsFactory = cardDiscountViewsFactory;
            _cardDiscountInfoProvider = cardDiscountInfoProvider;
        }

        public override bool HasFastInitialization => true;

        private int CurrentModeIndex => _bffModuleInfoProvider.GetCurrentModeIndex();

        private CardDiscountBffWidgetModel WidgetsModel => _cardDiscountInfoProvider.BffWidgetModel;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var operation = await _cardDiscountViewsFactory.CreateWidgetViewAsync(StopToken);
            // On cancellation or a dead controller, nothing is added or subscribed, and the view
            // is disposed if it was created.
            if (operation.IsCancelled || IsControllerDead)
            {
                operation.DisposeIfCompleted();
                return;
            }

            _bffDiscountWidgetView = operation.Result;
            InitializeWidgetView();

            Canvas.AddChild(_bffDiscountWidgetView);
            _checkTimerAction = ActionsUtils.StartTimeOutAction(CheckTimerAction, 1000, _bffDiscountWidgetView.FramePulse);
            _bffModuleInfoProvider.ModeSwitched += OnModeSwitched;
        }

        protected override void OnStop()
        {
            // A null view means OnStart has not assigned one, so there is no subscription, timer
            // or canvas child to undo.
            if (_bffDiscountWidgetView == null)
            {
                return;
            }

            _bffModuleInfoProvider.ModeSwitched -= OnModeSwitched;
            _checkTimerAction.End();
            Canvas.RemoveChild(_bffDiscountWidgetView, ComponentRemoveMode.DisableOnly);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Runs on the view's frame pulse; once the model is expired, it ends the current action
        /// and schedules nothing more.
        /// </summary>
        private void CheckTimerAction()
        {
            if (WidgetsModel.IsExpired)
            {
                _checkTimerAction.End();
                return;
            }

            _checkTimerAction = ActionsUtils.StartTimeOutAction(CheckTimerAction, 1000, _bffDiscountWidgetView.FramePulse);
        }
        
        private void OnModeSwitched(int fromMode, int toMode)
        {
            // Example: when both modes map to Activated, nothing is called; a switch from
            // Activated to Hidden hides the view.
            var prevStatus = WidgetsModel.GetWidgetStatus(fromMode);
            var currentStatus = WidgetsModel.GetWidgetStatus(toMode);
            
            if (prevStatus != currentStatus)
            {
                UpdateWidgetState(currentStatus);
            }
        }

        private void InitializeWidgetView()
        {
            _bffDiscountWidgetView.SetPercent(WidgetsModel.Percent);
            _bffDiscountWidgetView.ChangeUpToState(WidgetsModel.UpTo);
            _bffDiscountWidgetView.SetExpiration(WidgetsModel.ExpirationTime);
            
            // The initial state comes from the mode index that the Bff info provider reports at
            // this moment.
            UpdateWidgetState(WidgetsModel.GetWidgetStatus(CurrentModeIndex));
        }

        private void UpdateWidgetState(BffWidgetStatus bffWidgetStatus)
        {
            // A status other than these three leaves the view unchanged.
            switch (bffWidgetStatus)
            {
                case BffWidgetStatus.Activated:
                    _bffDiscountWidgetView.Activate();
                    return;
                case BffWidgetStatus.Deactivated:
                    _bffDiscountWidgetView.Deactivate();
                    return;
                case BffWidgetStatus.Hidden:
                    _bffDiscountWidgetView.Hide();
                    return;
            }
        }
    }
}
