/*
 * Drives a roll button and a stop button that share one container. A short click on roll raises
 * RollClicked and then disables roll. A long touch while enabled raises OnRollLongClicked and
 * switches the container to the stop button. A click on stop raises StopClicked. The
 * _componentEnabled flag gates only the long-touch path: EnableRollButton sets it, while
 * DisableRollButton and ShowStopButton clear it. ShowRollButton switches the container back
 * without re-enabling the flag.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Events;

namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    public class RollButtonComponent : IRollButtonComponent
    {
        private readonly AbstractTextRendererNode _dicesCountText1;
        private readonly AbstractTextRendererNode _dicesCountText2;
        private readonly ControlNode _counterStates;
        private readonly ControlNode _rollStopStates;
        /// <summary>
        /// Starts false, so a long touch does nothing until EnableRollButton has been called at
        /// least once.
        /// </summary>
        private bool _componentEnabled;

        public RollButtonComponent(AbstractNode componentRootNode)
        {
            _counterStates = componentRootNode.FindById<ControlNode>("roll_btn_counter_states");
            _rollStopStates = componentRootNode.FindById<ControlNode>("roll_stop_states");
            RollButton = componentRootNode.FindById<ButtonNode>("roll_btn");
            StopButton = componentRootNode.FindById<ButtonNode>("stop_btn");

            // Both buttons carry their own "value_txt" child. SetDiceCount writes the same count
            // to both, so the number is right whichever button is showing.
            _dicesCountText1 = RollButton.FindById<AbstractTextRendererNode>("value_txt");
            _dicesCountText2 = StopButton.FindById<AbstractTextRendererNode>("value_txt");

            RollButton.Clicked += OnButtonRollClicked;
            StopButton.Clicked += OnButtonStopClicked;
            RollButton.TouchEvent += ButtonOnTouchEvent;
        }

        /// <summary>
        /// Each event starts with an empty delegate, so the private handlers can invoke it without
        /// a null check when nothing has subscribed.
        /// </summary>
        public event System.Action RollClicked = () => { };
        public event System.Action OnRollLongClicked = () => { };
        public event System.Action StopClicked = () => { };

        private ButtonNode RollButton { get; }
        private ButtonNode StopButton { get; }

        public void SetDiceCount(int count)
        {
            _dicesCountText1.SetText(count.ToCommaSeparatedString());
            _dicesCountText2.SetText(count.ToCommaSeparatedString());
            // The counter's "change" state is entered on every call, even when the count has not
            // changed.
            _counterStates.ToState("change");
        }

        public void ShowRollButton()
        {
            _rollStopStates.ToState("default");
        }

        public void DisableRollButton()
        {
            RollButton.ToState("dis");
            _componentEnabled = false;
        }

        public void EnableRollButton()
        {
            RollButton.ToState("up");
            _componentEnabled = true;
        }

        private void OnButtonStopClicked()
        {
            StopClicked();
        }

        private void OnButtonRollClicked()
        {
            RollClicked();
            // Disabling happens after RollClicked returns. If a subscriber calls EnableRollButton
            // synchronously, this call overrides it.
            DisableRollButton();
        }
        
        private void ButtonOnTouchEvent(WidgetNode button, AbstractTouchEvent e)
        {
            // Once ShowStopButton clears the flag, further long touches are ignored until
            // EnableRollButton runs again.
            if (_componentEnabled && e is LongTouchEvent)
            {
                OnRollLongClicked();
                ShowStopButton();
            }
        }
        
        /// <summary>
        /// Only the flag and the roll/stop container change here. The roll button's own visual
        /// state is left as it was.
        /// </summary>
        private void ShowStopButton()
        {
            _rollStopStates.ToState("stop");
            _componentEnabled = false;
        }
    }
}
