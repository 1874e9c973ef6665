/*
 * Drives every copy of the request-from-friend button that shares one layout id, keeping the
 * copies in sync. SetData stores the item model, shows the remaining request count, refreshes
 * states at once and starts a frame-pulse countdown while the request cooldown lasts. The
 * countdown's Updated and Stopped events refresh buttons, badges and timer text. A click during
 * the cooldown opens the cool-off tooltip and watches propagating input to close it; otherwise
 * Clicked fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
    internal class ChefRequestIngredientFromFriendButtonComponent
        : IChefRequestIngredientFromFriendButtonComponent {
        private readonly InputManager _inputManager;
        private readonly List<AbstractButtonNode> _buttons;
        private readonly AbstractButtonNode _buttonsArea;
        private readonly List<AbstractTextRendererNode> _timerTexts;
        private readonly List<IControlComponentHolder> _badgeStates;
        private readonly List<IControlComponentHolder> _coolOffTooltipStates;
        private readonly List<AbstractTextRendererNode> _leftRequestAmountTexts;

        private readonly Countdown _countdown;
        /// <summary>
        /// Set by SetData and read by the badge update and the click handler, so SetData has to run
        /// before either of them happens.
        /// </summary>
        private ChefIngredientInfoPopupItemViewModel _model;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action Clicked = () => { };

        public ChefRequestIngredientFromFriendButtonComponent(ContainerNode rootNode, InputManager inputManager) {
            _inputManager = inputManager;
            _buttonsArea = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_click");
            _buttons = rootNode.FindAllById<AbstractButtonNode>("btn_request_friend");
            _timerTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_time_request");
            _badgeStates = rootNode.FindAllById<IControlComponentHolder>("f_badge_request");
            _coolOffTooltipStates = rootNode.FindAllById<IControlComponentHolder>("request_tooltip");
            _leftRequestAmountTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_request_counter");
            _buttons.ForEach(b => b.Clicked += OnButtonClicked);
            _countdown = new Countdown(rootNode.GetFramePulse(), 1000);

            _countdown.Updated += UpdateButtonState;
            _countdown.Stopped += UpdateButtonState;
        }

        public void SetData(ChefIngredientInfoPopupItemViewModel model) {
            _model = model;
            var requestExpiration = model.RequestExpiration;
            _leftRequestAmountTexts.SetText(model.GiftingLimitations.IngredientRequestAmount.ToString());
            // Refreshes right away from the remaining time. With an expiration 30 seconds ahead,
            // the span is positive, the buttons go to up_request_again and the timer text is
            // written. A past expiration gives a negative span and the plain up state.
            UpdateButtonState(requestExpiration.Subtract(Time.Now));
            // Only a future expiration starts the countdown, so an expired request leaves it idle.
            if (requestExpiration > Time.Now) _countdown.Start(requestExpiration);
        }

        public IDisposable Block() {
            _buttons.ForEach(b => b.BlockEvents = true);
            // The release sets BlockEvents back to false outright, so overlapping blocks are not
            // counted.
            return new DisposableSource(() => { _buttons.ForEach(b => b.BlockEvents = false); });
        }

        public void Dispose() {
            // Also detaches the tooltip input handler in case disposal happens while the tooltip
            // is open.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;

            _buttons.ForEach(b => b.Clicked -= OnButtonClicked);
            _countdown.Updated -= UpdateButtonState;
            _countdown.Stopped -= UpdateButtonState;
            _countdown.Dispose();
        }

        public void EmptyTooltip() {
            _coolOffTooltipStates.ForEach(t => t.ToState("empty"));
        }

        public void AnimateBadge() => UpdateBadgeState(true);

        private void UpdateButtonState(TimeSpan countdownTime) {
            UpdateBadgeState();

            var countdownEnabled = countdownTime > TimeSpan.Zero;
            _buttons.ForEach(b =>
                b.ToState(countdownEnabled
                    ? "up_request_again"
                    : "up"));
            if (countdownEnabled) _timerTexts.SetText(TimeFormatter.ToCountdown(countdownTime));
        }

        private void UpdateBadgeState(bool shouldAnimate = false) {
            var suffix = shouldAnimate ? "_anim" : "";
            // A remaining request amount above 0 picks default, or default_anim when animating. An
            // amount of 0 or below hides the badges.
            _badgeStates.ForEach(b => b.ToStateSafe(_model.GiftingLimitations.IngredientRequestAmount > 0
                ? "default" + suffix
                : "hide"));
        }

        private void OnButtonClicked() {
            if (_model.RequestExpiration > Time.Now) ShowCoolOffTooltip();
            else Clicked();
        }

        /// <summary>
        /// The click does not await this method. Task.WhenAny completes when the first tooltip copy
        /// finishes its show state, and after that input is no longer watched.
        /// </summary>
        private async void ShowCoolOffTooltip() {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            await Task.WhenAny(_coolOffTooltipStates.Select(t => t.ToStateAsync("show")));
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void OnPropagatingEvent(Event @event) {
            switch (@event) {
                case TouchEvent evt:
                    // Touches inside the button area close the tooltip, and touches on any request
                    // button are marked as accepted.
                    if (_buttonsArea.IsInPoint(evt.Touch.Location))
                        HideTooltip();
                    if (_buttons.Any(b => b.IsInPoint(evt.Touch.Location)))
                        evt.Accept();
                    break;
                // Wheel events and the Escape key close the tooltip, and all other events are
                // ignored.
                case WheelEvent _:
                case KeyEvent keyEvent when keyEvent.KeyCode == Keys.Escape:
                    HideTooltip();
                    break;
            }
        }

        private void HideTooltip() {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            _coolOffTooltipStates.ForEach(t => t.ToState("hide"));
        }
    }
}
