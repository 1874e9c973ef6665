/*
 * Presents the watering promo: each SetData either shows the promo and counts down to its
 * expiration time, or hides it. Countdown updates write the remaining time to the component. When
 * the countdown stops, the presenter detaches and raises PromoFinished, which
 * ChefGardenWateringPresenterBase uses to reload the watering state. Initialize must be called
 * first; until then, SetData and Dispose do nothing.
 */
using System;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Watering.Promo
{
    internal class ChefGardenWateringPromoPresenter : IChefGardenWateringPromoPresenter
    {
        private readonly Func<ContainerNode, IChefGardenWateringPromoComponent> _componentFactory;

        private IChefGardenWateringPromoComponent _component;
        private Countdown _promoCountdown;
        
        private bool _isInitialized;
        
        /// <summary>
        /// Starts with an empty delegate so PromoFinished can be raised without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event Action PromoFinished = delegate { };
        
        public ChefGardenWateringPromoPresenter(Func<ContainerNode, IChefGardenWateringPromoComponent> componentFactory)
        {
            _componentFactory = componentFactory;
        }
        
        public void Initialize(ContainerNode containerNode)
        {
            _component = _componentFactory.Invoke(containerNode);
            _promoCountdown = new Countdown(containerNode.GetFramePulse(), 1000, 1000);
            _isInitialized = true;
        }

        public void SetData(ChefGardenWateringPromo promo)
        {
            if (!_isInitialized)
                return;
            
            // Detaching first keeps a repeated SetData from attaching the handlers twice. It also
            // ensures that, once a promo turns inactive, no further countdown events reach the
            // component.
            UnsubscribeFromPromoCountdownEvents();

            if (promo.IsActive)
            {
                SubscribeToPromoCountdownEvents();
                _promoCountdown.Start(promo.ExpirationTime);
                _component.ShowPromo(promo.WateringCoolDown);
            }
            else
            {
                _component.HidePromo();
            }
        }

        public void Dispose()
        {
            if (!_isInitialized)
                return;
            
            UnsubscribeFromPromoCountdownEvents();
            _promoCountdown.Dispose();
        }
        
        private void OnPromoCountdownUpdated(TimeSpan timeSpan)
        {
            _component.SetTimeBeforePromoExpires(timeSpan);
        }

        private void OnPromoCountdownStopped(TimeSpan timeSpan)
        {
            // Handlers come off before PromoFinished is raised, so a SetData triggered in response
            // starts from a clean subscription.
            UnsubscribeFromPromoCountdownEvents();
            PromoFinished();
        }
        
        #region Subscribing

        private void SubscribeToPromoCountdownEvents()
        {
            _promoCountdown.Updated += OnPromoCountdownUpdated;
            _promoCountdown.Stopped += OnPromoCountdownStopped;
        }
        
        private void UnsubscribeFromPromoCountdownEvents()
        {
            _promoCountdown.Updated -= OnPromoCountdownUpdated;
            _promoCountdown.Stopped -= OnPromoCountdownStopped;
        }
        
        #endregion
    }
}
