/*
 * Builds postcard content for a city when collection items progression is enabled. It creates the
 * content from the facade, adds the unlock message for a locked city and the bonus-room flag, then
 * returns the content. It adds no stars pane.
 */
using System;
using BB.Features.City;

namespace BB.Features.Postcard.Factories
{
    public class CollectionItemsProgressionPostcardFactory : IPostcardFactory
    {
        private readonly Func<ICityFacade, IPostcardContent> _postcardContentFactory;
        private readonly ICitiesRepository _citiesRepository;
        /// <summary>
        /// Set at the start of each Create and read by SetLockedView, so the helper works on the
        /// content of the current call.
        /// </summary>
        private IPostcardContent _content;
        private ICityFacade _cityFacade;

        public CollectionItemsProgressionPostcardFactory(Func<ICityFacade, IPostcardContent> postcardContentFactory, ICitiesRepository citiesRepository)
        {
            _postcardContentFactory = postcardContentFactory;
            _citiesRepository = citiesRepository;
        }

        public IPostcardContent Create(ICityFacade cityFacade)
        {
            _content = _postcardContentFactory(cityFacade);
            _cityFacade = cityFacade;
            if (_cityFacade.Locked)
            {
                SetLockedView();
            }

            if (_cityFacade.SupportsBonusRoomOnMap)
            {
                _content.WithBonusSupported();
            }

            return _content;
        }

        private void SetLockedView()
        {
            // A city with a previous city asks the player to complete that city, by name from the
            // repository. Otherwise the unlock level is shown.
            if (_cityFacade.TryGetPreviousCityId(out int previousCityId))
            {
                _content.SetUnlocksAfterCompleteCity(_citiesRepository.Get(previousCityId).Name);
                return;
            }

            _content.SetUnlocksAt(_cityFacade.UnlockLevel);
        }
    }
}
