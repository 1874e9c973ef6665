/*
 * Shows or hides a dish's promo sign and drives its timer text. A countdown built on the root
 * node's frame pulse raises Updated, and each update writes the remaining time as a short
 * description into the timer text. Dispose unhooks that handler and disposes the countdown.
 */
using System;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.Chef.Domain.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Features.Chef.Popup.Common.Menu.Item
{
    internal class ChefMenuDishPromoBannerComponent : IChefMenuDishPromoBannerComponent
    {
        private readonly AbstractTextRendererNode _countdownText;
        protected readonly Countdown _countdown;
        
        protected readonly IControlComponentHolder PromoBanner;

        public ChefMenuDishPromoBannerComponent(ContainerNode rootNode)
        {
            PromoBanner = rootNode.FindById<IControlComponentHolder>("promo_sign");
            _countdownText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_promo_timer");
            _countdown = new Countdown(rootNode.GetFramePulse());
            _countdown.Updated += OnCountdownUpdated;
        }

        public virtual void UpdatePromo(DishModel dish)
        {
            // The sign shows only when the dish has a promo and its category does not already give
            // every dish one. For example, a category with AllDishesHavePromo set hides the sign
            // even for a dish that has a promo.
            var isPromoEnabled = dish.Promo != null && !dish.Category.AllDishesHavePromo;

            PromoBanner.ToState(isPromoEnabled ? "show" : "hide");
            if (isPromoEnabled) _countdown.Start(dish.Promo.EndTime);
        }

        public void Dispose()
        {
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Dispose();
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            _countdownText.SetText(timeSpan.ToShortDescriptionString());
        }
    }
}
