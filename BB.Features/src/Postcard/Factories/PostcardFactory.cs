/*
 * Builds postcard content for a city. The content comes from the injected factory, then a locked
 * message, a stars pane and the bonus-room flag are added according to the facade's flags.
 * SetLockedView reads the content and facade from fields set at the start of Create.
 */
using System;
using BB.Assets;
using BB.Features.City;
using BB.Features.Stars.Views;

namespace BB.Features.Postcard.Factories
{
    public class PostcardFactory : IPostcardFactory
    {
        private readonly Func<ICityFacade, IPostcardContent> _postcardContentFactory;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IUiFactory _uiFactory;
        private IPostcardContent _content;
        private ICityFacade _cityFacade;

        public PostcardFactory(Func<ICityFacade, IPostcardContent> postcardContentFactory, ICitiesRepository citiesRepository, IUiFactory uiFactory)
        {
            _postcardContentFactory = postcardContentFactory;
            _citiesRepository = citiesRepository;
            _uiFactory = uiFactory;
        }

        public IPostcardContent Create(ICityFacade cityFacade)
        {
            _content = _postcardContentFactory(cityFacade);
            _cityFacade = cityFacade;
            if (_cityFacade.Locked)
            {
                SetLockedView();
            }

            if (_cityFacade.SupportsStars)
            {
                // A fresh stars view is made for each postcard and filled with the city's stars
                // progress before the content receives it.
                var starsPane = _uiFactory.Create<IStarsView>(true);
                starsPane.SetInfo(_cityFacade.GetStarsProgressInfo());
                _content.SetStarsView(starsPane);
            }

            if (_cityFacade.SupportsBonusRoomOnMap)
            {
                _content.WithBonusSupported();
            }

            return _content;
        }

        private void SetLockedView()
        {
            // The previous city's name is used only for a stars city that has a previous city. For
            // example, a stars city without one, or any city without stars, falls back to its
            // unlock level.
            if (_cityFacade.SupportsStars && _cityFacade.TryGetPreviousCityId(out int previousCityId))
            {
                _content.SetUnlocksAfterCollectStars(_citiesRepository.Get(previousCityId).Name);
            }
            else
            {
                _content.SetUnlocksAt(_cityFacade.UnlockLevel);
            }
        }
    }
}
