/*
 * Drives two tooltips for a piggy widget view. A general tooltip opens and closes when its
 * behaviour object asks, and a status tooltip opens on request after a piggy update and starts its
 * behaviour's countdown. Both views are created together in OnStart and are disposed if the
 * controller stopped meanwhile; otherwise the behaviours and aggregator events are wired. The
 * notifications manager decides which tooltip a request may open and records what was shown. The
 * _isShown and _isStatusShown flags keep Show and Hide calls from repeating.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.UnitOfWork;
using BB.UI.Controls;
using BB.Utils;
using Core;
using BB.MonosyneExt.Utils;

namespace BB.App.Facelift.UserInterface.Widgets.Piggy
{
    internal class FaceliftPiggyWidgetTooltipController : ControllerWithResultBase
    {
        private readonly IPiggyWidgetView _view;
        private readonly IPiggyService _piggyService;
        private readonly IFaceliftPiggyViewsFactory _piggyViewsFactory;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly IPiggyNotificationsManager _notificationsManager;
        private readonly Func<IPiggyWidgetTooltipBehaviour> _tooltipBehaviourFactory;
        private readonly Func<IPiggyStatusTooltipBehaviour> _statusTooltipBehaviourFactory;
        private readonly IFeaturedSystemPriceFormatter _featuredSystemPriceFormatter;

        private IPiggyWidgetTooltip _tooltip;
        private IPiggyStatusTooltip _statusTooltip;
        private IPiggyStatusTooltipBehaviour _statusTooltipBehaviour;
        private IPiggyWidgetTooltipBehaviour _widgetTooltipBehaviour;
        private bool _isShown;
        private bool _isStatusShown;

        public FaceliftPiggyWidgetTooltipController(IPiggyWidgetView view,
            IPiggyService piggyService,
            IFaceliftPiggyViewsFactory piggyViewsFactory,
            PiggyEventsAggregator eventsAggregator,
            IPiggyNotificationsManager notificationsManager,
            Func<IPiggyWidgetTooltipBehaviour> tooltipBehaviourFactory,
            Func<IPiggyStatusTooltipBehaviour> statusTooltipBehaviourFactory,
            IFeaturedSystemPriceFormatter featuredSystemPriceFormatter)
        {
            _view = view;
            _piggyService = piggyService;
            _piggyViewsFactory = piggyViewsFactory;
            _eventsAggregator = eventsAggregator;
            _notificationsManager = notificationsManager;
            _tooltipBehaviourFactory = tooltipBehaviourFactory;
            _statusTooltipBehaviourFactory = statusTooltipBehaviourFactory;
            _featuredSystemPriceFormatter = featuredSystemPriceFormatter;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var tooltipsResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _piggyViewsFactory.CreateWidgetTooltipAsync(StopToken), 
                () => _piggyViewsFactory.CreateStatusTooltipAsync(StopToken),
                StopToken);
            // A cancelled creation ends start-up with nothing assigned or subscribed, which the
            // null checks in OnStop allow for.
            if (tooltipsResult.IsCancelled)
            {
                return;
            }

            if (IsControllerDead)
            {
                // OnStop has already run by the time this branch is taken, so the views that
                // completed anyway have to be disposed here.
                tooltipsResult.Result.Item1.Dispose();
                tooltipsResult.Result.Item2.Dispose();
                return;
            }
            
            _tooltip = tooltipsResult.Result.Item1;
            _tooltip.SetData(_piggyService.Info);
            _tooltip.Hidden += OnTooltipHidden;

            _statusTooltip = tooltipsResult.Result.Item2;
            _statusTooltip.Hidden += OnStatusTooltipHidden;
            
            // Each controller gets its own behaviour instances from the factories, and OnStop
            // disposes the widget behaviour.
            _widgetTooltipBehaviour = _tooltipBehaviourFactory();
            _widgetTooltipBehaviour.SetWidgetView(_view);
            _widgetTooltipBehaviour.ShowTooltipRequested += ShowTooltip;
            _widgetTooltipBehaviour.HideTooltipRequested += HideTooltip;
            
            _statusTooltipBehaviour = _statusTooltipBehaviourFactory();
            // The status behaviour receives the canvas frame pulse before StartShowCountdown can
            // ever be called on it.
            _statusTooltipBehaviour.SetFramePulse(Canvas.GetFramePulse());
            _statusTooltipBehaviour.HideTooltipRequested += HideStatusTooltip;

            // The aggregator handlers are attached last, so they never run while the tooltips or
            // behaviours are still null.
            _eventsAggregator.DataUpdated.Subscribe(OnDataUpdated);
            _eventsAggregator.ShowTooltipRequested.Subscribe(OnShowTooltipRequested);
        }

        protected override void OnStop()
        {
            _eventsAggregator.DataUpdated.Unsubscribe(OnDataUpdated);
            _eventsAggregator.ShowTooltipRequested.Unsubscribe(OnShowTooltipRequested);

            // These null checks cover a stop that happens before OnStart finished assigning the
            // fields.
            if (_widgetTooltipBehaviour != null)
            {
                _widgetTooltipBehaviour.ShowTooltipRequested -= ShowTooltip;
                _widgetTooltipBehaviour.HideTooltipRequested -= HideTooltip;
                _widgetTooltipBehaviour.Dispose();
            }
            
            if (_tooltip != null)
            {
                _tooltip.Hidden -= OnTooltipHidden;
                _tooltip.Hide();
                _tooltip.Dispose();
            }

            if (_statusTooltip != null)
            {
                // The status behaviour is assigned in the same synchronous block as the status
                // tooltip, so it is non-null whenever _statusTooltip is.
                _statusTooltipBehaviour.HideTooltipRequested -= HideStatusTooltip;
                _statusTooltip.Hidden -= OnStatusTooltipHidden;
                _statusTooltip.Hide();
                _statusTooltip.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private async void OnShowTooltipRequested(PiggyShowTooltipArgs args)
        {
            // The status is read before the await, so SetStatusTooltipShown records the status
            // that was current when the request arrived. The status tooltip is used only for an
            // updated piggy that the manager allows; otherwise the general tooltip is tried.
            var status = _piggyService.Info.Status;
            if (args.IsPiggyUpdated && _notificationsManager.CanShowStatusTooltip(status))
            {
                if (await TryUpdateStatusTooltipAsync() && IsControllerAlive)
                {
                    // ShowStatusTooltip does not close the general tooltip itself, so the widget
                    // behaviour is asked to hide it first.
                    _widgetTooltipBehaviour.TriggerHide();
                    ShowStatusTooltip();
                    _notificationsManager.SetStatusTooltipShown(status);
                }
            }
            else if (_notificationsManager.CanShowTooltip(status))
            {
                // Hiding before showing makes the show request start from a hidden state.
                _widgetTooltipBehaviour.TriggerHide();
                _widgetTooltipBehaviour.TriggerShow();
                _notificationsManager.SetTooltipShown(status);
            }
        }

        private void ShowTooltip()
        {
            if (!_isShown)
            {
                // Opening the general tooltip closes the status tooltip, so the two are not on
                // screen together.
                HideStatusTooltip();
                _tooltip.Show(Canvas);
                _isShown = true;
            }
        }
        
        private void HideTooltip()
        {
            if (_isShown)
            {
                _tooltip.Hide();
                _isShown = false;
            }
        } 
        
        private void ShowStatusTooltip()
        {
            if (!_isStatusShown)
            {
                _statusTooltip.Show(Canvas);
                _statusTooltipBehaviour.StartShowCountdown();
                _isStatusShown = true;
            }
        }
        
        private void HideStatusTooltip()
        {
            if (_isStatusShown)
            {
                _statusTooltip.Hide();
                _statusTooltipBehaviour.SetHidden();
                _isStatusShown = false;
            }
        }

        private void OnTooltipHidden()
        {
            // The tooltip can hide on its own, and clearing the flag here lets the next
            // ShowTooltip open it again.
            _isShown = false;
        }
        
        private void OnStatusTooltipHidden()
        {
            // Clearing the flag lets a later status request show the status tooltip again after it
            // hid on its own.
            _isStatusShown = false;
        }

        private void OnDataUpdated(PiggyDataUpdateArgs args)
        {
            // Only the general tooltip is refreshed here; the status tooltip gets its data in
            // TryUpdateStatusTooltipAsync just before it is shown.
            _tooltip.SetData(args.Info);
        }

        private async Task<bool> TryUpdateStatusTooltipAsync()
        {
            // The method returns false when the controller stopped during the await, so the caller
            // skips showing the status tooltip.
            var currencyCode = await _featuredSystemPriceFormatter.GetCurrencyCodeAsync(StopToken);
            if (IsControllerDead)
            {
                return false;
            }
            
            _statusTooltip.SetData(_piggyService.Info, currencyCode);
            return true;
        }
    }
}
