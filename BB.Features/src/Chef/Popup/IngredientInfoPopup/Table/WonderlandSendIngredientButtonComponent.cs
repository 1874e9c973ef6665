/*
 * Wonderland send button. It sets the cool-off state name and writes the timer text into the
 * button's "tf_time" node.
 */
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal class WonderlandSendIngredientButtonComponent : ChefSendIngredientButtonComponent
    {
        private readonly AbstractTextRendererNode _timerText;

        /// <summary>
        /// The timer node is searched under Button, not under the whole root.
        /// </summary>
        public WonderlandSendIngredientButtonComponent(ContainerNode rootNode) : base(rootNode) =>
            _timerText = Button.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");

        protected override string ButtonCoolOffState => "gift_again";

        protected override void SetTimerText(string text) => _timerText.SetText(text);
    }
}
