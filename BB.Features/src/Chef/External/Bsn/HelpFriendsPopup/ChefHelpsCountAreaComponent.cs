/*
 * Drives the helps-count area of the popup. Update writes the remaining send amount, the tooltip
 * text and the tier state. It then either enables the area or disables it and starts a countdown
 * to the cooldown time. The countdown rewrites the timer text on every update, and when it stops
 * the text shows zero and TimerExpired fires. The info button opens a tooltip and subscribes to
 * the input manager's propagating events, so the next touch, wheel or back key hides it and
 * unsubscribes. Dispose detaches the countdown and the input handler.
 */
using System;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal class ChefHelpsCountAreaComponent : IChefHelpsCountAreaComponent
    {
        /// <summary>
        /// Starts with an empty delegate, so TimerExpired() can be invoked without a null check
        /// even when nobody has subscribed.
        /// </summary>
        public event Action TimerExpired = () => { };

        private readonly Countdown _countdown;
        private readonly InputManager _inputManager;

        private readonly AbstractTextRendererNode _helpsCount;
        private readonly AbstractTextRendererNode _expirationTimer;
        private readonly IControlComponentHolder _helpsAreaStates;
        private readonly IControlComponentHolder _tooltipStates;
        private readonly IControlComponentHolder _tooltipTypeStates;
        private readonly AbstractTextRendererNode _tooltipText;
        private readonly AbstractButtonNode _infoButton;

        public ChefHelpsCountAreaComponent(ContainerNode rootNode, InputManager inputManager)
        {
            _inputManager = inputManager;
            // Every FindByIdAndVerify lookup runs in the constructor, so the node tree must
            // already contain all these ids when the component is created.
            _helpsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_counter_helps");
            _expirationTimer = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer_helps");
            _helpsAreaStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("counter_helps");
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_helps_box");
            _tooltipTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_type");
            _tooltipText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_tooltip");
            _infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_i");
            _infoButton.Clicked += OnInfoButtonClicked;

            // The countdown is driven by the game's frame pulse. It is created once and restarted
            // by each Update that finds no sends left.
            _countdown = new Countdown(rootNode.Game.FramePulse, 1000, 1000);
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
        }

        public void Update(ChefIngredientRequestsViewModel viewModel)
        {
            _helpsCount.SetText(viewModel.GiftingLimitationsModel.IngredientSendAmount.ToString());
            _tooltipText.SetText(viewModel.GiftingLimitationsModel.TooltipSendIngredientsBenefitText);
            // The state name comes from the tier number, so ChefTier 2 selects state tier_2.
            _tooltipTypeStates.ToState(string.Format("tier_{0}", viewModel.ChefTier));

            // With sends left the area is enabled and no countdown is started. At zero it is
            // disabled and counts down to GiftingLimitationsCooldown.
            if (viewModel.GiftingLimitationsModel.IngredientSendAmount > 0)
            {
                _helpsAreaStates.ToState("enable");
            }
            else
            {
                _helpsAreaStates.ToState("disable");
                _countdown.Start(viewModel.GiftingLimitationsCooldown);
            }
        }

        public void Dispose()
        {
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();
            // Covers disposal while the tooltip is still open and its input handler is still
            // attached.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void OnCountdownStopped(TimeSpan time)
        {
            // The text is set to zero instead of the reported time, and only then are listeners
            // notified.
            SetTime(TimeSpan.Zero);
            TimerExpired();
        }

        private void OnCountdownUpdated(TimeSpan time)
        {
            SetTime(time);
        }

        private void SetTime(TimeSpan time)
        {
            var description = TimeFormatter.ToMajorAndMinorDescriptionString(time, TimeFormatter.Settings.Simple);
            _expirationTimer.SetText(description);
        }

        private void OnInfoButtonClicked()
        {
            ShowTooltip();
        }

        private void OnPropagatingEvent(Event @event)
        {
            switch (@event)
            {
                case TouchEvent touchEvent:
                    // Any touch hides the tooltip, and a touch inside the info button is also
                    // accepted.
                    HideTooltip();
                    if (_infoButton.IsInPoint(touchEvent.Touch.Location))
                        touchEvent.Accept();
                    break;
                case WheelEvent _:
                // Wheel events and the back key hide it too, while all other events leave it open.
                case KeyEvent keyEvent when keyEvent.KeyCode == Monosyne.Input.Keys.BACK:
                    HideTooltip();
                    break;
            }
        }

        private void HideTooltip()
        {
            // Unsubscribes first, so the tooltip closes on the first qualifying event, and a later
            // show subscribes again.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            
            // A tooltip in its empty state is left as it is rather than moved to hide.
            if (!_tooltipStates.InState("empty"))
                _tooltipStates.ToState("hide");
        }

        private void ShowTooltip()
        {
            // The input handler is attached only while the tooltip is shown, so outside events are
            // watched just for that time.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            _tooltipStates.ToState("show");
        }
    }
}
