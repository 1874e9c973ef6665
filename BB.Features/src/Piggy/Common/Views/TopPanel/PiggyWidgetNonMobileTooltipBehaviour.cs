/*
 * Decides when the piggy widget tooltip is shown and hidden on desktop. Each show reports itself
 * to the settings and raises ShowTooltipRequested, sometimes after the widget delay and sometimes
 * with a hide after TooltipTimeout. _isShowRequested lets only one show request run until a hide
 * arrives. Taps or hovers arrive through the trigger set up in SetWidgetView, which must run
 * before any show because the waits use its frame pulse.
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
    internal class PiggyWidgetNonMobileTooltipBehaviour : IPiggyWidgetTooltipBehaviour
    {
        public event Action ShowTooltipRequested = () => { };
        public event Action HideTooltipRequested = () => { };

        private readonly IPiggyService _piggyService;
        private readonly IPiggySettings _piggySettings;
        private readonly Func<IPiggyWidgetTooltipTrigger> _triggerFactory;
        private readonly RepeatableCancellationTokenSource _hideTokenSource;

        private bool _isShowRequested;
        private IFramePulse _framePulse;
        private IPiggyWidgetTooltipTrigger _trigger;

        public PiggyWidgetNonMobileTooltipBehaviour(IPiggyService piggyService, IPiggySettings piggySettings,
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
            ShowTooltip(true);
        }

        public void TriggerHide()
        {
            TriggerOnHideTooltipTriggered();
        }

        private void TriggerOnShowTooltipTriggered()
        {
            ShowTooltip(false);
        }

        /// <summary>
        /// Locked shows at once with no timeout, and Active shows after the widget delay. Maxed
        /// depends on the caller: a trigger event shows after the delay and stays shown, while
        /// TriggerShow shows at once and hides after TooltipTimeout. Disabled shows nothing.
        /// </summary>
        private void ShowTooltip(bool useTimeout)
        {
            switch (_piggyService.Info.Status)
            {
                case PiggyStatus.Locked:
                    RequestShowTooltip(false, false);
                    break;
                case PiggyStatus.Active:
                    RequestShowTooltip(true, false);
                    break;
                case PiggyStatus.Maxed:
                    RequestShowTooltip(!useTimeout, useTimeout);
                    break;
                case PiggyStatus.Disabled:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void TriggerOnHideTooltipTriggered()
        {
            // Cancelling the token stops a pending delay from raising a show and a pending timeout
            // from raising a hide. Clearing the flag lets the next request through.
            _hideTokenSource.Cancel();
            _isShowRequested = false;
            HideTooltipRequested();
        }

        /// <summary>
        /// The flag is set before any await, so a second request during the delay is ignored. It is
        /// cleared only by a hide trigger or Dispose. After a timeout hide it stays set, and later
        /// shows are ignored until one of those runs.
        /// </summary>
        private async void RequestShowTooltip(bool useDelay, bool useTimeout)
        {
            if (!_isShowRequested)
            {
                _isShowRequested = true;
                // No Cancel precedes this read, so the token is the current one and any later hide
                // trigger cancels this wait.
                var token = _hideTokenSource.Token;
                try
                {
                    if (useDelay)
                    {
                        await GameTimer.Wait(_piggySettings.GetWidgetDelay(), _framePulse, token);
                    }
                    // The settings are told about every show that is actually raised, and never
                    // about one cancelled during the delay.
                    _piggySettings.ReportWidgetTooltipShowing();
                    ShowTooltipRequested();

                    if (useTimeout)
                    {
                        await GameTimer.Wait(_piggySettings.TooltipTimeout, _framePulse, token);
                        HideTooltipRequested();
                    }
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                }
            }
        }

        public void Dispose()
        {
            // Resetting the flag lets a show proceed if the behaviour is reused; the trigger's
            // widget subscriptions go with it.
            _isShowRequested = false;
            _trigger.DisposeIfNotNull();
        }
    }
}
