/*
 * Shows or hides the watering promo banner, writes its expiration timer and watering cool-down
 * texts, and tracks whether the banner is on screen. That flag decides which state plays: the
 * first ShowPromo plays "show", later calls while shown play "static", and HidePromo plays "hide"
 * only when the banner is shown.
 */
using System;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Chef.Popup.Garden.Watering.Promo
{
    internal class ChefGardenWateringPromoComponent : IChefGardenWateringPromoComponent
    {
        private readonly AbstractTextRendererNode _promoExpirationTimerTextNode;
        private readonly AbstractTextRendererNode _promoWateringCoolDownTextNode;
        private readonly IControlComponentHolder _promoStates;

        private bool _isPromoShown;
        
        public ChefGardenWateringPromoComponent(ContainerNode rootNode)
        {
            _promoExpirationTimerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_expiration_timer");
            _promoWateringCoolDownTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_water_timer");
            _promoStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("promo_states");
        }
        
        public void SetTimeBeforePromoExpires(TimeSpan timeSpan)
        {
            // The expiration timer uses the major-and-minor description format, unlike the
            // cool-down text below.
            var timeString = timeSpan.ToMajorAndMinorDescriptionString();
            _promoExpirationTimerTextNode.SetText(timeString);
        }

        public void ShowPromo(TimeSpan wateringCoolDown)
        {
            // The cool-down text is formatted with the DenyZero setting.
            var wateringCoolDownString = wateringCoolDown.ToShortDescriptionString(TimeFormatter.Settings.DenyZero);
            _promoWateringCoolDownTextNode.SetText(wateringCoolDownString);
            // Repeated refreshes of an active promo go to "static" rather than replaying "show".
            _promoStates.ToState(_isPromoShown ? "static" : "show");
            _isPromoShown = true;

        }

        public void HidePromo()
        {
            if (!_isPromoShown)
                return;
            
            _promoStates.ToState("hide");
            _isPromoShown = false;
        }
    }
}
