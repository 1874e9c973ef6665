/*
 * Drives the two tooltips attached to the piggy top-panel widget: a general widget tooltip and a
 * status tooltip showing credits and a formatted price. OnStart creates both views together and,
 * only if that completes, wires them to their behaviours and subscribes to the events aggregator.
 * OnStop undoes this, then hides and disposes the views. Showing and hiding go through the
 * _isShown and _isStatusShown flags, so repeated requests do nothing, and the Hidden events reset
 * the flags when a view hides itself. A ShowTooltipRequested event from the aggregator picks the
 * tooltip to show, based on IPiggyNotificationsManager and whether piggy data changed.
 */
using System;
using System.Linq;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.UnitOfWork;
using Core;

namespace BB.Features.Piggy.Common.Controllers
{
    internal class PiggyWidgetTooltipController : ControllerWithResultBase
    {
        private readonly IPiggyWidgetView _view;
        private readonly IPiggyService _piggyService;
        private readonly IPiggyViewsFactory _piggyViewsFactory;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly IPiggyNotificationsManager _notificationsManager;
        private readonly Func<IPiggyWidgetTooltipBehaviour> _tooltipBehaviourFactory;
        private readonly Func<IPiggyStatusTooltipBehaviour> _statusTooltipBehaviourFactory;
        private readonly IFeaturedSystemPriceFormatter _featuredSystemPriceFormatter;
        /// <summary>
        /// Created in OnStart; they stay null if creation does not complete, which OnStop checks
        /// before touching them.
        /// </summary>
        private IPiggyWidgetTooltip _tooltip;
        private IPiggyStatusTooltip _statusTooltip;
        private IPiggyStatusTooltipBehaviour _statusTooltipBehaviour;
        private IPiggyWidgetTooltipBehaviour _widgetTooltipBehaviour;
        /// <summary>
        /// Track what this controller has shown; the view Hidden handlers clear them when a tooltip
        /// closes on its own.
        /// </summary>
        private bool _isShown;
        private bool _isStatusShown;

        public PiggyWidgetTooltipController(IPiggyWidgetView view, IPiggyService piggyService,
           IPiggyViewsFactory piggyViewsFactory, PiggyEventsAggregator eventsAggregator,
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
        
        /// <summary>
        /// async void, so OnStart returns before the tooltips exist; aggregator events raised
        /// before creation finishes are not received, because the subscriptions are added only
        /// afterwards.
        /// </summary>
        protected override async void OnStart()
        {
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _piggyViewsFactory.CreateWidgetTooltipAsync(StopToken),
                () => _piggyViewsFactory.CreateStatusTooltipAsync(StopToken), StopToken);

            if (result.IsCompleted)
            {
                _tooltip = result.Result.Item1;
                // Seeded with the current service info; later changes arrive through
                // OnDataUpdated.
                _tooltip.SetData(_piggyService.Info);
                _tooltip.Hidden += OnTooltipHidden;

                _statusTooltip = result.Result.Item2;
                _statusTooltip.Hidden += OnStatusTooltipHidden;

                _widgetTooltipBehaviour = _tooltipBehaviourFactory();
                _widgetTooltipBehaviour.SetWidgetView(_view);
                _widgetTooltipBehaviour.ShowTooltipRequested += ShowTooltip;
                _widgetTooltipBehaviour.HideTooltipRequested += HideTooltip;

                _statusTooltipBehaviour = _statusTooltipBehaviourFactory();
                // The status behaviour is given the canvas frame pulse; only its hide request is
                // handled here, since it exposes no show event to this controller.
                _statusTooltipBehaviour.SetFramePulse(Canvas.GetFramePulse());
                _statusTooltipBehaviour.HideTooltipRequested += HideStatusTooltip;
                
                _eventsAggregator.DataUpdated.Subscribe(OnDataUpdated);
                _eventsAggregator.ShowTooltipRequested.Subscribe(OnShowTooltipRequested);
            }
        }

        protected override void OnStop()
        {
            _eventsAggregator.DataUpdated.Unsubscribe(OnDataUpdated);
            _eventsAggregator.ShowTooltipRequested.Unsubscribe(OnShowTooltipRequested);
            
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
                // _statusTooltipBehaviour is set in the same branch as _statusTooltip, so checking
                // the view also covers the behaviour.
                _statusTooltipBehaviour.HideTooltipRequested -= HideStatusTooltip;
                _statusTooltip.Hidden -= OnStatusTooltipHidden;
                _statusTooltip.Hide();
                _statusTooltip.Dispose();
            }
        }
        
        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Example: with IsPiggyUpdated true and the status tooltip allowed for the current status,
        /// the status tooltip is shown only if its text could be filled. If
        /// TryUpdateStatusTooltipAsync returns false, nothing is shown and the else branch is not
        /// tried. With IsPiggyUpdated false, the widget tooltip is shown when CanShowTooltip allows
        /// it. The notifications manager records each tooltip shown for that status.
        /// </summary>
        private async void OnShowTooltipRequested(PiggyShowTooltipArgs args)
        {
            var status = _piggyService.Info.Status;
            if (args.IsPiggyUpdated && _notificationsManager.CanShowStatusTooltip(status))
            {
                if (await TryUpdateStatusTooltipAsync())
                {
                    // The controller may have stopped during the await, so the views are touched
                    // only while it is still alive.
                    if (IsControllerAlive)
                    {
                        _widgetTooltipBehaviour.TriggerHide();
                        ShowStatusTooltip();
                        // Records the status read before the await, not a value read afterwards.
                        _notificationsManager.SetStatusTooltipShown(status);   
                    }
                }
            }
            else if (_notificationsManager.CanShowTooltip(status))
            {
                _widgetTooltipBehaviour.TriggerHide();
                _widgetTooltipBehaviour.TriggerShow();
                _notificationsManager.SetTooltipShown(status);
            }
        }

        private void ShowTooltip()
        {
            if (!_isShown)
            {
                // On this path the status tooltip is closed before the widget tooltip appears, so
                // the two are not left open together.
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
                // The behaviour is told the tooltip is hidden, so its state matches the view.
                _statusTooltipBehaviour.SetHidden();
                _isStatusShown = false;
            }
        }
        
        private void OnTooltipHidden()
        {
            _isShown = false;
        }
        
        private void OnStatusTooltipHidden()
        {
            _isStatusShown = false;
        }
        private void OnDataUpdated(PiggyDataUpdateArgs args)
        {
            _tooltip.SetData(args.Info);
        }

        /// <summary>
        /// Fills the status tooltip text and reports whether it did. This needs an available
        /// service whose PurchaseFeature has, as the first subcomponent of its first component, a
        /// ButtonComponent. A null Components or SubComponents gives a null label, and so false.
        /// The price is formatted from the button's action, label and font, with the view's
        /// CanDisplayFormattedPrice passed along.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> TryUpdateStatusTooltipAsync()
        {
            if (_piggyService.IsAvailable && _piggyService.PurchaseFeature != null)
            {
                var label = _piggyService.PurchaseFeature.Components?.First()?.SubComponents?.First();
                if (label is ButtonComponent buttonModel)
                {
                    var formattedPrice = await _featuredSystemPriceFormatter.FormatPriceAsync(buttonModel.Action, 
                        buttonModel.Label, buttonModel.Font, 
                        _statusTooltip.CanDisplayFormattedPrice, StopToken);

                    // Returns false if the controller stopped while the price was being formatted.
                    if (IsControllerAlive)
                    {
                        _statusTooltip.SetStatusText(_piggyService.Info.CreditsAmount, formattedPrice);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
