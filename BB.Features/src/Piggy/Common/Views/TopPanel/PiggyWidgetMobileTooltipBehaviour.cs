/*
 * Decides when the piggy widget tooltip is shown and hidden on mobile. SetWidgetView takes the
 * widget's frame pulse and subscribes to a new trigger from the factory, and it must run before
 * any show. Taps and hovers on the widget show the tooltip only while the piggy is Locked.
 * TriggerShow from outside shows it only while Disabled or Maxed. Every show raises
 * ShowTooltipRequested at once and HideTooltipRequested after TooltipTimeout, unless a hide or a
 * newer show cancels the wait first. A status outside the four cases throws
 * ArgumentOutOfRangeException.
 */
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    internal class PiggyWidgetMobileTooltipBehaviour : IPiggyWidgetTooltipBehaviour
    {
        public event Action ShowTooltipRequested = () => { };
        public event Action HideTooltipRequested = () => { };

        private readonly IPiggyService _piggyService;
        private readonly IPiggySettings _piggySettings;
        private readonly Func<IPiggyWidgetTooltipTrigger> _triggerFactory;
        private readonly RepeatableCancellationTokenSource _hideTokenSource;

        private IPiggyWidgetTooltipTrigger _trigger;
        private IFramePulse _framePulse;

        public PiggyWidgetMobileTooltipBehaviour(IPiggyService piggyService, IPiggySettings piggySettings,
            Func<IPiggyWidgetTooltipTrigger> triggerFactory)
        {
            _piggyService = piggyService;
            _piggySettings = piggySettings;
            _triggerFactory = triggerFactory;
            _hideTokenSource = new RepeatableCancellationTokenSource();
        }

        public void SetWidgetView(IPiggyWidgetView view)
        {
            _framePulse = view.Content.GetFramePulse();
            _trigger = _triggerFactory();
            _trigger.SetWidgetView(view);
            _trigger.ShowTooltipTriggered += TriggerOnShowTooltipTriggered;
            _trigger.HideTooltipTriggered += TriggerOnHideTooltipTriggered;
        }

        public void TriggerShow()
        {
            // External requests are ignored for Locked and Active. For example, with status Maxed
            // the tooltip shows now and hides after the timeout.
            switch (_piggyService.Info.Status)
            {
                case PiggyStatus.Locked:
                case PiggyStatus.Active:
                    return;
                case PiggyStatus.Disabled:
                case PiggyStatus.Maxed:
                    RequestShowWithTimeout();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void TriggerHide()
        {
            TriggerOnHideTooltipTriggered();
        }

        private void TriggerOnShowTooltipTriggered()
        {
            // User-triggered shows apply only to a Locked piggy; every other known status ignores
            // them.
            switch (_piggyService.Info.Status)
            {
                case PiggyStatus.Locked:
                    RequestShowWithTimeout();
                    break;
                case PiggyStatus.Disabled:
                case PiggyStatus.Active:
                case PiggyStatus.Maxed:
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The earlier wait is cancelled before this one's token is taken, so a new show restarts
        /// the timeout. The hide is raised both when the timeout passes and when this wait is
        /// cancelled.
        /// </summary>
        private async void RequestShowWithTimeout()
        {
            _hideTokenSource.Cancel();
            var token = _hideTokenSource.Token;
            ShowTooltipRequested();
            try
            {
                await GameTimer.Wait(_piggySettings.TooltipTimeout, _framePulse, token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
            HideTooltipRequested();
        }

        /// <summary>
        /// Cancelling first stops a pending timeout from raising a second hide later. The hide
        /// itself is raised immediately.
        /// </summary>
        private void TriggerOnHideTooltipTriggered()
        {
            _hideTokenSource.Cancel();
            HideTooltipRequested();
        }

        public void Dispose()
        {
            // Disposing the trigger removes its subscriptions on the widget.
            _trigger.DisposeIfNotNull();
        }
    }
}
