/*
 * Base view for a garden boost button that lives under a given root node. Pressing "btn_boost"
 * raises Clicked, and the "timer" text shows the remaining boost time. The "btn_type" state holder
 * switches between the timer look (active) and the regular look (inactive). Subclasses choose
 * which subtree is passed in as the root.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using IControlComponentHolder = Monosyne.Scene.Components.IControlComponentHolder;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;
using AbstractTextRendererNode = Monosyne.Scene.V3.AbstractTextRendererNode;
using AbstractButtonNode = Monosyne.Scene.V3.Widgets.AbstractButtonNode;
using Action = System.Action;
using System;
using BB.Utils;
 
namespace BB.Features.Chef.Popup.Garden.Boosts {
    internal abstract class ChefGardenBoostButtonComponentBase : IChefGardenBoostButtonComponent {
        private readonly AbstractTextRendererNode _timerText;

        public event Action Clicked = () => { };

        protected ChefGardenBoostButtonComponentBase(ContainerNode rootNode) {
            ModeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_type");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer");

            var buyButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_boost");
            buyButton.Clicked += () => Clicked();
        }

        /// <summary>
        /// Protected so subclasses can switch the button to states other than the two used here.
        /// </summary>
        protected IControlComponentHolder ModeStates { get; }

        public void SetTimerText(TimeSpan timeSpan) {
            // The span is formatted as its major and minor time units before it is written into
            // the timer text.
            string timerText = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);
            _timerText.SetText(timerText);
        }

        public void ToActiveMode() {
            ModeStates.ToState("timer_btn");
        }

        public void ToInactiveMode() {
            ModeStates.ToState("regular_btn");
        }
    }
}
