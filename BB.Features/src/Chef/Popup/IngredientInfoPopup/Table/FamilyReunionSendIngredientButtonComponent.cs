/*
 * Send button for Family Reunion. While the stored gift expiration is still in the future, a click
 * shows a cool-off tooltip instead of sending. While the tooltip is shown, input events are
 * watched so that a touch, a wheel event or Back hides it again.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal class FamilyReunionSendIngredientButtonComponent : ChefSendIngredientButtonComponent
    {
        private readonly IControlComponentHolder _coolOffTooltipStates;
        private readonly InputManager _inputManager;
        private readonly AbstractTextRendererNode _timerText;
        /// <summary>
        /// Set in SetData. Before that it is DateTime.MinValue, which lies in the past, so clicks
        /// go straight to the base handler.
        /// </summary>
        private DateTime _giftExpiration;

        public FamilyReunionSendIngredientButtonComponent(ContainerNode rootNode, InputManager inputManager) : base(
            rootNode)
        {
            _inputManager = inputManager;
            _coolOffTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gift_tooltip");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");
        }

        /// <summary>
        /// Button state used during cool-off.
        /// </summary>
        protected override string ButtonCoolOffState => "up_gift_again";

        public override void SetData(ChefIngredientInfoPopupItemViewModel model)
        {
            // Stored before the base SetData runs.
            _giftExpiration = model.GiftExpiration;
            base.SetData(model);
        }

        /// <summary>
        /// Only removes the input subscription.
        /// </summary>
        public override void Dispose() => _inputManager.PropagatingEvent -= OnPropagatingEvent;

        protected override void OnButtonClicked()
        {
            // Compares against Time.Now on each click, so the cool-off ends by itself once
            // expiration passes.
            if (_giftExpiration > Time.Now)
            {
                ShowCoolOffTooltip();
                return;
            }

            base.OnButtonClicked();
        }

        protected override void SetTimerText(string text) => _timerText.SetText(text);

        /// <summary>
        /// async void: the subscription lasts until the "show" transition ends or until an event
        /// hides the tooltip first.
        /// </summary>
        private async void ShowCoolOffTooltip()
        {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            await StateUtils.ToStateAsync(_coolOffTooltipStates, "show");
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void OnPropagatingEvent(Monosyne.Events.Event @event)
        {
            switch (@event)
            {
                case Monosyne.Events.TouchEvent touchEvent:
                    HideTooltip();

                    // A touch anywhere hides the tooltip. Only a touch on the button itself is
                    // accepted; any other touch returns without accepting it.
                    if (!Button.IsInPoint(touchEvent.Touch.Location))
                    {
                        return;
                    }

                    touchEvent.Accept();
                    break;

                case Monosyne.Events.WheelEvent _:
                // A wheel event or the Back key hides the tooltip and is not accepted.
                case Monosyne.Events.KeyEvent keyEvent when keyEvent.KeyCode == Monosyne.Input.Keys.BACK:
                    HideTooltip();
                    break;
            }
        }

        private void HideTooltip()
        {
            // Unsubscribes first, so later events do not try to hide the tooltip again.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            StateUtils.ToState(_coolOffTooltipStates, "hide");
        }
    }
}
