/*
 * Binds the promo banner inside the dish description scene: it switches the banner between showing
 * a promo timer, hidden and expired, writes the promo percentage, and formats the countdown text.
 * It also exposes the scene's frame pulse, which the promo presenter uses to drive its countdown.
 * All nodes are resolved once in the constructor from the "dish_descr" child of the given root.
 */
using BB.MonosyneExt.Utils;
using BB.Features.Chef.Domain.Models;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    class ChefDishDescriptionPromoBannerComponent: IChefDishDescriptionPromoBannerComponent
    {
        private readonly IControlComponentHolder _promoBanner;
        private readonly AbstractTextRendererNode _promoBannerText;
        private readonly AbstractTextRendererNode _countdownText;

        public ChefDishDescriptionPromoBannerComponent(ContainerNode rootNode)
        {
            var contentScene = rootNode.FindByIdAndVerify<ControlNode>("dish_descr");
            FramePulse = contentScene.GetFramePulse();
            _promoBanner = contentScene.FindByIdAndVerify<IControlComponentHolder>("promo_sign");
            _promoBannerText = contentScene.FindByIdAndVerify<AbstractTextRendererNode>("tf_promo_percent");
            _countdownText = contentScene.FindByIdAndVerify<AbstractTextRendererNode>("tf_promo_timer");
        }
        
        public IFramePulse FramePulse { get; }
        
        public void DisplayPromo(DishPromoModel promo)
        {
            // A null promo leaves the banner as it is; hiding is done separately through
            // ClearPromo.
            if (promo != null)
            {
                _promoBanner.ToState("promo_timer");
                _promoBannerText.ChangeText(promo.PercentMore.ToString(), null);
            }
        }
        
        public void ClearPromo()
        {
            _promoBanner.ToState("promo_hide");
        }
        
        public void SetPromoExpired()
        {
            _promoBanner.ToState("expired");
        }
        
        public void UpdateCountdownText(TimeSpan timeSpan)
        {
            // Remaining time uses TimeFormatter's major-and-minor description form, not the
            // countdown form used by the special-dish timer.
            _countdownText.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan));
        }
    }
}
