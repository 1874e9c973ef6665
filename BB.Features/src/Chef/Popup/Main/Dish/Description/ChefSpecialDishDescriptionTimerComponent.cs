/*
 * Binds the special-dish expiry timer in the dish description scene: it exposes the scene's frame
 * pulse for the description presenter's countdown, switches the timer to its expired state, and
 * writes the remaining time as countdown text. Nodes are found once in the constructor under the
 * "dish_descr" child of the given root.
 */
using System;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    class ChefSpecialDishDescriptionTimerComponent : IChefSpecialDishDescriptionTimerComponent
    {
        private readonly IControlComponentHolder _timerStates;
        private readonly AbstractTextRendererNode _timerText;

        public ChefSpecialDishDescriptionTimerComponent(ContainerNode rootNode)
        {
            var contentScene = rootNode.FindById<ContainerNode>("dish_descr");
            FramePulse = contentScene.GetFramePulse();
            _timerStates = contentScene.FindById<IControlComponentHolder>("special_timer");
            _timerText = contentScene.FindById<AbstractTextRendererNode>("tf_special_timer");
        }
        
        public IFramePulse FramePulse { get; }
        
        public void SetExpired()
        {
            _timerStates.ToState("expired");
        }

        public void UpdateTimerText(TimeSpan time)
        {
            // Uses TimeFormatter's countdown form, unlike the promo banner's description form.
            _timerText.SetText(TimeFormatter.ToCountdown(time));
        }
    }
}
