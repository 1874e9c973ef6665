/*
 * Shows a time-based boosts balance as a live countdown in the widget's text, or "Inactive" when
 * there is none. SetBalance replaces any running Countdown with a new one driven by the control
 * node's frame pulse. Updates rewrite the text and a stop falls back to "Inactive". The widget
 * button's clicks are forwarded through the Clicked event. Dispose detaches and disposes the
 * current countdown.
 */
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
    internal class BoostsBalanceWidgetComponent : IBoostsBalanceWidgetComponent, IDisposable
    {
        private readonly ContainerNode _widget;
        private readonly ControlNode _control;
        private readonly AbstractTextRendererNode _balanceText;

        private Countdown _countdown;

        /// <summary>
        /// The empty delegate means Clicked can be invoked without a null check even when nobody
        /// subscribes.
        /// </summary>
        public event Action Clicked = delegate { };

        public BoostsBalanceWidgetComponent(AbstractNode root)
        {
            _widget = root.FindByIdAndVerify<ContainerNode>("boosts_widget");
            _control = _widget.FindByIdAndVerify<ControlNode>("boosts_stm");

            var button = _widget.FindByIdAndVerify<ButtonNode>("timer_balance_btn");
            button.Clicked += () => Clicked();

            _balanceText = _widget.FindByIdAndVerify<AbstractTextRendererNode>("timer_count_text");

            // The widget starts out reading "Inactive" until a balance is set.
            OnStopped(TimeSpan.Zero);
        }

        public void SetBalance(TimeSpan balance)
        {
            // The previous countdown is released first, so only one countdown writes to the text
            // at a time.
            DisposeCountdown();

            _countdown = new Countdown(_control.FramePulse);
            _countdown.Updated += OnUpdated;
            _countdown.Stopped += OnStopped;
            // The countdown starts from the given duration and ticks on the control's frame pulse.
            _countdown.Start(balance);
        }

        public void SetInactive()
        {
            _balanceText.SetText("Inactive");
        }

        public void Dispose()
        {
            DisposeCountdown();
        }

        private void OnStopped(TimeSpan a)
        {
            SetInactive();
        }

        private void OnUpdated(TimeSpan balance)
        {
            // Fractional seconds are dropped by the cast, so 90.7 seconds is formatted as 90. The
            // deny-zero setting goes to the formatter.
            _balanceText.SetText(TimeFormatter.ToMarketingMajorDescriptionString((long)balance.TotalSeconds, TimeFormatter.Settings.DenyZero));
        }

        private void DisposeCountdown()
        {
            // Nothing to release before the first SetBalance.
            if (_countdown is null)
            {
                return;
            }

            _countdown.Updated -= OnUpdated;
            _countdown.Stopped -= OnStopped;
            _countdown.Dispose();
        }
    }
}
