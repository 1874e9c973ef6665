/*
 * Drives the auto-release part of a badge: a toggle switch, a tooltip and the power-up icon. Each
 * is changed by moving named states on nodes found under the root. SetupSwitcher stores the on/off
 * value and whether the user may interact, then shows the matching toggle state. SetupTooltip
 * stores how long ShowTooltipAsync keeps the tooltip up. A click flips the switch and raises
 * SwitcherStateChanged, but only while interaction is allowed and the switcher is enabled.
 * EnableSwitcher and DisableSwitcher control that second condition separately.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components
{
    internal class AutoReleasePowerUpComponent : IAutoReleasePowerUpComponent
    {
        private readonly IControlComponentHolder _switcherStates;
        private readonly IControlComponentHolder _toggleStates;
        private readonly IControlComponentHolder _tooltipStates;
        private readonly IControlComponentHolder _iconStates;

        /// <summary>
        /// Stays false until SetupSwitcher is called. Until then clicks are ignored and
        /// ShowSwitcherAsync does nothing.
        /// </summary>
        private bool _isUserInteractionEnabled;
        /// <summary>
        /// Stays 0 until SetupTooltip is called.
        /// </summary>
        private int _tooltipDurationMs;

        /// <summary>
        /// An empty handler as the default lets Invoke run without a null check.
        /// </summary>
        public event Action SwitcherStateChanged = () => { };
        public bool IsSwitcherEnabled { get; private set; } = true;

        public AutoReleasePowerUpComponent(AbstractNode rootNode)
        {
            _switcherStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("auto_release_switcher");
            // "btn_switcher" is looked up twice: once as a state holder for toggle visuals and
            // once as the button whose clicks are handled.
            _toggleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_switcher");
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip");
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_states");

            var btn = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_switcher");
            btn.Clicked += OnToggleClicked;
        }

        public bool IsSwitcherTurnedOn { get; private set; }

        public Task ShowSwitcherAsync(CancellationToken token)
        {
            if (!_isUserInteractionEnabled)
            {
                return Task.CompletedTask;
            }

            return _switcherStates.ToStateAsync("show", token);
        }

        public async Task ShowTooltipAsync(CancellationToken token)
        {
            // The tooltip text variant is chosen before the tooltip is shown, so it matches
            // whether the user can switch.
            var key = _isUserInteractionEnabled ? "user_can_switch" : "user_can_not_switch";

            _tooltipStates.ToState(key);
            _tooltipStates.ToState("show");

            // The wait is timed by the switcher node's frame pulse. On cancellation the method
            // returns early and the tooltip is left in its "show" state.
            await MonosyneTimer.WaitSafeAsync(_tooltipDurationMs, _switcherStates.FramePulse, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            _tooltipStates.ToState("hide");
        }

        /// <summary>
        /// Badges whose icon has no "hide_anim" state complete at once with no animation.
        /// </summary>
        public Task ShowPowerupExplosionAnimationAsync(CancellationToken token)
        {
            if (!_iconStates.HasState("hide_anim"))
            {
                return Task.CompletedTask;
            }

            return _iconStates.ToStateAsync("hide_anim", token);
        }

        /// <summary>
        /// Uses the lightning icon state while auto-release is on and the plain one while it is
        /// off.
        /// </summary>
        public void HighlightPowerUp()
        {
            var key = IsSwitcherTurnedOn ? "power_up_lightning" : "power_up";

            _iconStates.ToState(key);
        }

        public void SetupSwitcher(bool isTurnedOn, bool isUserInteractionEnabled)
        {
            IsSwitcherTurnedOn = isTurnedOn;
            _isUserInteractionEnabled = isUserInteractionEnabled;

            UpdateSwitcher();
        }

        public void SetupTooltip(int durationMs)
        {
            _tooltipDurationMs = durationMs;
        }

        public void EnableSwitcher()
        {
            IsSwitcherEnabled = true;

            UpdateSwitcher();
        }

        /// <summary>
        /// Always shows "ready_disabled", even if the switch is on. EnableSwitcher restores the
        /// correct look through UpdateSwitcher.
        /// </summary>
        public void DisableSwitcher()
        {
            IsSwitcherEnabled = false;

            _toggleStates.ToState("ready_disabled");
        }

        private void OnToggleClicked()
        {
            if (!_isUserInteractionEnabled || !IsSwitcherEnabled)
            {
                return;
            }

            // The value is flipped before the event fires, so handlers read the new state.
            IsSwitcherTurnedOn = !IsSwitcherTurnedOn;
            SwitcherStateChanged.Invoke();

            // Clicks play "switch_on" or "switch_off" transition states rather than the resting
            // states UpdateSwitcher picks.
            var switchState = IsSwitcherTurnedOn ? "switch_on" : "switch_off";
            _toggleStates.ToState(switchState);
        }

        /// <summary>
        /// On and interactive gives "stop", on but locked gives "stop_disabled", off and
        /// interactive gives "ready", and off but locked gives "ready_disabled".
        /// </summary>
        private void UpdateSwitcher()
        {
            var toggleState = IsSwitcherTurnedOn
                ? _isUserInteractionEnabled
                    ? "stop"
                    : "stop_disabled"
                : _isUserInteractionEnabled
                    ? "ready"
                    : "ready_disabled";

            _toggleStates.ToState(toggleState);
        }
    }
}
