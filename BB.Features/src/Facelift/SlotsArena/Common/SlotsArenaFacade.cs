/*
 * Turns arena city models into postcard view models. The id comes from the cities repository; the
 * asset path and collection come from a city facade built for each city with the current game
 * session; the players count and type come from the input model. The output keeps the input order.
 */
using System.Collections.Generic;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Facelift.SlotsArena.Common.Models;

namespace BB.Features.Facelift.SlotsArena.Common
{
    public class SlotsArenaFacade : ISlotsArenaFacade
    {
        private readonly ICitiesRepository _citiesRepository;
        private readonly System.Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        private readonly GameSession _gameSession;

        public SlotsArenaFacade(ICitiesRepository citiesRepository,
            System.Func<int, GameSession, ICityFacade> cityFacadeFactory,
            GameSession gameSession)
        {
            _citiesRepository = citiesRepository;
            _cityFacadeFactory = cityFacadeFactory;
            _gameSession = gameSession;
        }

        public SlotsArenaPostcardViewModel[] GetSlotPostcardViewModels(IReadOnlyList<SlotsArenaCityModel> citiesModels)
        {
            var result = new List<SlotsArenaPostcardViewModel>();

            foreach (var cityModel in citiesModels)
            {
                var cityId = cityModel.CityId;
                var currentCity = _citiesRepository.Get(cityId);
                // A city the repository does not know is skipped, so the result can be shorter
                // than the input and indexes do not line up with it.
                if (currentCity != null)
                {
                    // A new city facade is built for every city that passes the repository check,
                    // using the factory and the shared game session.
                    var cityFacade = _cityFacadeFactory(cityId, _gameSession);

                    var postcardViewModel = new SlotsArenaPostcardViewModel
                    {
                        Id = currentCity.Id,
                        ResourcePath = cityFacade.SmallPostcardAssetPath,
                        Collection = cityFacade.Collection,
                        PlayersCount = cityModel.PlayersCount,
                        SlotsArenaCityType = cityModel.Type
                    };

                    result.Add(postcardViewModel);
                }
            }

            return result.ToArray();
        }
    }
}
