/*
 * Drives the send-ingredient gift button of an ingredient info item. SetData stores the model and
 * gift expiration, refreshes the badge and the remaining send count, and picks the button state
 * from gift support, owned amount and cooldown. If the cooldown is still running, it starts a
 * countdown that writes the timer text on each update. A click during the cooldown shows a
 * cool-off tooltip, which the next touch, wheel event or Escape closes; otherwise Clicked fires.
 */
using System;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table {
    internal class ChefSendIngredientButtonComponent: IChefSendIngredientButtonComponent {
        private readonly IControlComponentHolder _badgeStates;
        private readonly AbstractTextRendererNode _leftSendAmountText;

        private readonly Countdown _countdown;
        private readonly InputManager _inputManager;
        private readonly IControlComponentHolder _coolOffTooltipStates;
        private readonly AbstractTextRendererNode _timerText;
        private ChefIngredientInfoPopupItemViewModel _model;
        /// <summary>
        /// Copied from the model in SetData and checked on each click to choose between the tooltip
        /// and Clicked.
        /// </summary>
        private DateTime _giftExpiration;

        /// <summary>
        /// Protected, so subclasses can reach the same gift button.
        /// </summary>
        protected readonly AbstractButtonNode Button;

        public event Action Clicked = () => { };

        public ChefSendIngredientButtonComponent(ContainerNode rootNode, InputManager inputManager) {
            Button = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_gift");
            _badgeStates = Button.FindByIdAndVerify<IControlComponentHolder>("f_badge");
            _leftSendAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_gift_counter");
            _inputManager = inputManager;
            _coolOffTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gift_tooltip");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");
            Button.Clicked += OnButtonClicked;
            _countdown = new Countdown(rootNode.GetFramePulse(), 1000);
            _countdown.Updated += OnCountdownUpdated;
        }

        public void SetData(ChefIngredientInfoPopupItemViewModel model) {
            _model = model;
            _giftExpiration = model.GiftExpiration;
            UpdateBadgeState();
            _leftSendAmountText.SetText(model.GiftingLimitations.IngredientSendAmount.ToString());
            var date = model.GiftExpiration.Subtract(Time.Now);
            // Choosing the state: no gift support gives hidden, and an amount of 0 or less gives
            // gift_dis. Otherwise the state is up_gift_again while the expiration is still ahead
            // (for example, with 2 minutes left), and up once it has passed.
            if (model.SupportSendingGifts) {
                if (model.IngredientModel.Amount > 0)
                    Button.ToState(date > TimeSpan.Zero ? "up_gift_again" : "up");
                else
                    Button.ToState("gift_dis");
            }
            else {
                Button.ToState("hidden");
            }

            // Started for any future expiration, even when the button is hidden or disabled.
            if (model.GiftExpiration > Time.Now) _countdown.Start(model.GiftExpiration);
        }

        public IDisposable Block() {
            Button.BlockEvents = true;
            return new DisposableSource(() => { Button.BlockEvents = false; });
        }

        public void AnimateBadge() => UpdateBadgeState(true);

        public void Dispose() {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            Button.Clicked -= OnButtonClicked;
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Dispose();
        }

        private void OnButtonClicked() {
            if (_giftExpiration > Time.Now) ShowCoolOffTooltip();
            else Clicked();
        }

        /// <summary>
        /// Only Updated is handled. When the countdown stops, nothing resets the button state or
        /// the timer text until SetData runs again, and zero or negative time writes nothing.
        /// </summary>
        private void OnCountdownUpdated(TimeSpan countdownTime) {
            if (countdownTime > TimeSpan.Zero) SetTimerText(TimeFormatter.ToCountdown(countdownTime));
        }

        private void SetTimerText(string text) => _timerText.SetText(text);

        private void UpdateBadgeState(bool shouldAnimate = false) {
            // The badge is left untouched when sending is unsupported. An IngredientSendAmount of
            // -1 selects unlimited, and any other value selects default, or default_anim when
            // animating.
            if (!_model.SupportSendingGifts) return;
            var suffix = shouldAnimate ? "_anim" : "";
            _badgeStates.ToState(_model.GiftingLimitations.IngredientSendAmount == -1
                ? "unlimited"
                : "default" + suffix);
        }

        /// <summary>
        /// The click does not await this method. The input handler is removed once the show
        /// transition completes, or earlier by HideTooltip.
        /// </summary>
        private async void ShowCoolOffTooltip() {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            await _coolOffTooltipStates.ToStateAsync("show");
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void OnPropagatingEvent(Event @event) {
            switch (@event) {
                // Any touch closes the tooltip, but only touches on the gift button are marked as
                // accepted.
                case TouchEvent evt:
                    HideTooltip();
                    if (Button.IsInPoint(evt.Touch.Location))
                        evt.Accept();
                    break;
                case WheelEvent _:
                case KeyEvent keyEvent when keyEvent.KeyCode == Keys.Escape:
                    HideTooltip();
                    break;
            }
        }

        private void HideTooltip() {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            _coolOffTooltipStates.ToState("hide");
        }
    }
}
