/*
 * Manages the promo part of a dish description: it forwards each promo model to its promo reward
 * presenters and drives the banner component and a countdown to the promo's end time. SetupView
 * creates the banner component, Start builds the countdown from that component's frame pulse, and
 * SetData relies on both, so the calls must come in that order. Stop detaches and disposes the
 * countdown.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Utils;
using Monosyne.Scene.V3;
using BB.Utils;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    class ChefDishDescriptionPromoPresenter : IChefDishDescriptionPromoPresenter
    {
        private readonly IChefDishPromoRewardPresenter[] _promoRewardPresenters;
        private readonly Func<ContainerNode, IChefDishDescriptionPromoBannerComponent> _componentFactory;
        
        IChefDishDescriptionPromoBannerComponent _component;
        private Countdown _countdown;
        
        public ChefDishDescriptionPromoPresenter(
            IChefDishPromoRewardPresenter[] promoRewardPresenters,
            Func<ContainerNode, IChefDishDescriptionPromoBannerComponent> componentFactory)
        {
            _promoRewardPresenters = promoRewardPresenters;
            _componentFactory = componentFactory;
        }
        
        public void SetupView(ContainerNode node)
        {
            _promoRewardPresenters.ForEach(p => p.SetupView(node));
            
            _component = _componentFactory(node);
        }
        
        public void SetData(DishPromoModel promo)
        {
            // Reward presenters get the promo, null included, before the banner is updated.
            _promoRewardPresenters.ForEach(p => p.SetData(promo));
            
            UpdatePromo(promo);
        }
        
        public void Start()
        {
            _countdown = new Countdown(_component.FramePulse, 1000f, 1000f);
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
        }
        
        public void Stop()
        {
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();
        }
        
        private void UpdatePromo(DishPromoModel promo)
        {
            if (promo != null)
            {
                _component.DisplayPromo(promo);

                // An active promo restarts the countdown toward EndTime; an inactive one stops the
                // countdown and shows the expired state at once.
                if (promo.IsActive)
                {
                    _countdown.Start(promo.EndTime);
                }
                else
                {
                    _countdown.Stop();
                    _component.SetPromoExpired();
                }
            }
            else
            {
                // With no promo the countdown is stopped and the banner is hidden.
                ClearPromo();
            }
        }
        
        private void ClearPromo()
        {
            _countdown.Stop();
            _component.ClearPromo();
        }
        
        private void OnCountdownUpdated(TimeSpan time)
        {
            _component.UpdateCountdownText(time);
        }
        
        private void OnCountdownStopped(TimeSpan time)
        {
            // Expiry is shown only when the reported time is at or below zero seconds; a stop with
            // time still left does not change the banner.
            if (time.TotalSeconds <= 0.0)
            {
                _component.SetPromoExpired();
            }
        }
    }
}
