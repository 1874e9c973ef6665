/*
 * Builds and fills the postcard popup for one city. The constructor creates the popup through the
 * UI factory and copies the city's postcard asset, cost, type and id into it. It shows the bonus,
 * collection and reward parts according to the city model. For elite cities it also picks which
 * elite controls to show and subscribes to changes in the elite subscription, and to city unlocks
 * when early access is already bought. The public setters pass dynamic data to the popup later,
 * WithBonusSupported is a separate step for bonus state, and Dispose removes the handlers and the
 * stars view before disposing the popup.
 */
using System;
using BB.Assets;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Postcard.Badges;
using BB.Features.Postcard.Views;
using BB.Features.Stars.Views;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;

namespace BB.Features.Postcard
{
    public class PostcardContent : IPostcardContent
    {
        private readonly ICityFacade _cityFacade;
        private readonly IUnockCityEventProducer _unockCityEventProducer;
        /// <summary>
        /// Resolved once, for the Elite type only. It is kept even for non-elite cities because
        /// Dispose removes its handlers without checking the city type.
        /// </summary>
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly ICitiesRepository _citiesRepository;
        /// <summary>
        /// Assigned at most once, by SetStarsView, and detached with destruction in Dispose.
        /// </summary>
        private IStarsView _starsView;

        public PostcardContent(ICityFacade cityFacade, IUiFactory uiFactory, IUnockCityEventProducer unockCityEventProducer,
            IExtraGameBadgeViewFactory extraGameBadgeViewFactory, Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory, ICitiesRepository citiesRepository)
        {
            _cityFacade = cityFacade;
            _unockCityEventProducer = unockCityEventProducer;
            _eliteSubscriptionFacade = subscriptionFacadeFactory.Invoke(SubscriptionType.Elite);
            _citiesRepository = citiesRepository;

            Popup = uiFactory.Create<IPostcardPopup>();

            Popup.PostcardUri = cityFacade.PostcardAssetPath;


            CityModel city = cityFacade.City;
            CityId = city.Id;
            // Read from the popup right after it is created, so it reflects the popup's own reward
            // area and not a city value.
            RewardSize = Popup.RewardSize;
            Locked = cityFacade.Locked;
            Popup.CityType = city.Type;

            Popup.Cost = cityFacade.GetCost();

            if (city.Bonus)
            {
                Popup.DisplayBonusElements();
            }

            if (city.BonusAvailable)
            {
                Popup.ButtonBadgeContainer.AddChild(extraGameBadgeViewFactory.Create(city.ChildCityId));
            }

            // One flag drives both the collections section and the rewards section, so they are
            // always shown or hidden together.
            bool hasCollections = city.HasCollections;

            Popup.SetCollectionsVisible(hasCollections);

            Popup.SetRewardsVisible(hasCollections);

            // Non-elite cities stop here, with no elite controls and no subscriptions. Dispose
            // still runs its handler removals for them.
            if (!city.IsElite)
            {
                return;
            }

            // The controls are first set from the current subscription state. Later changes arrive
            // through the two events subscribed below.
            ToggleEliteCityControls(_eliteSubscriptionFacade.IsSubscriptionActive);
            _eliteSubscriptionFacade.SubscriptionActivated += EliteSubscriptionOnActivated;
            _eliteSubscriptionFacade.SubscriptionDeactivated += EliteSubscriptionOnDeactivated;
            // The unlock handler is attached only when early access is already bought at
            // construction time.
            if (!cityFacade.IsEarlyAccessPurchased())
            {
                return;
            }
            _unockCityEventProducer.CityUnlocked += OnCityUnlocked;
        }

        public IPostcardPopup Popup { get; }
        public int CityId { get; }
        public Size RewardSize { get; }
        public bool Locked { get; }

        public void SetFeatureBadgeReskin(IContentView view)
        {
            Popup.SetFeatureBadgeReskin(view);
        }

        public void SetStarsView(IStarsView view)
        {
            // A second call throws, so the stars view can be added to the container only once per
            // content.
            if (_starsView != null)
            {
                throw new InvalidOperationException("Attempting to set stars in postcard twice.");
            }
            _starsView = view;
            Popup.StarsContainer.AddWithScaling(_starsView);
        }

        public void SetTotalPlayersCount(int totalPlayers)
        {
            Popup.Players = totalPlayers;
        }

        public void SetUnlocksAt(int level)
        {
            Popup.SetUnlocksAt(level);
        }

        public void SetUnlocksAfterCollectStars(string cityName)
        {
            Popup.SetUnlocksAfterCollectStars(cityName);
        }

        public void SetUnlocksAfterCompleteCity(string cityName)
        {
            Popup.SetUnlocksAfterCompleteCity(cityName);
        }

        /// <summary>
        /// The checks run in priority order. An active subscription shows the elite controls,
        /// otherwise purchased early access shows the unlocked controls, otherwise the locked
        /// controls are shown.
        /// </summary>
        private void ToggleEliteCityControls(bool isEliteSubscriptionActive)
        {
            if (isEliteSubscriptionActive)
            {
                Popup.DisplayEliteControls();
                return;
            }

            if (_cityFacade.IsEarlyAccessPurchased())
            {
                Popup.DisplayEarlyAccessUnlockedControls();
                return;
            }
            Popup.DisplayEarlyAccessLockedControls();
        }

        private void EliteSubscriptionOnActivated()
        {
            ToggleEliteCityControls(true);
        }

        private void EliteSubscriptionOnDeactivated()
        {
            ToggleEliteCityControls(false);
        }

        private void OnCityUnlocked(int id)
        {
            // The event fires for any city id, so ids other than this postcard's city are ignored.
            if(id != _cityFacade.City.Id) { return; }
            Popup.DisplayEarlyAccessUnlockedControls();
        }

        public void WithBonusSupported()
        {
            CityModel currentCity = _cityFacade.City;

            // Contains is checked first so that Get is never called for a parent id missing from
            // the repository.
            bool isParentAvailable = _citiesRepository.Contains(currentCity.ParentCityId)
                && _citiesRepository.Get(currentCity.ParentCityId).IsAvailable;

            // The popup is marked as bonus only for a bonus city whose parent exists and is
            // available. Otherwise the flag is left untouched, not set to false.
            if (currentCity.Bonus && isParentAvailable)
            {
                Popup.Bonus = true;
            }
            

            ICityFacade childCityFacade;

            // The method returns when there is no bonus facade or the child city is not available.
            // For example, an available but locked child gives BonusVisible true and BonusActive
            // false.
            if (_cityFacade.TryGetBonusCityFacade(out childCityFacade) == false || childCityFacade.City.IsAvailable == false)
            {
                return;
            }
            Popup.BonusVisible = true;
            Popup.BonusActive = !childCityFacade.Locked;
        }

        public void Dispose()
        {
            // The handlers are removed before the popup is disposed, so no subscription or unlock
            // callback can reach a disposed popup.
            _unockCityEventProducer.CityUnlocked -= OnCityUnlocked;
            _eliteSubscriptionFacade.SubscriptionActivated -= EliteSubscriptionOnActivated;
            _eliteSubscriptionFacade.SubscriptionDeactivated -= EliteSubscriptionOnDeactivated;

            Popup.StarsContainer.RemoveChild(_starsView, ComponentRemoveMode.Destroy);

            Popup.Dispose();
        }
    }
}
