/*
 * Applies the city reward data from a check-updates response to the matching city models. Process
 * skips a null city list and any city id found in the machines mapping. Every other entry goes to
 * UpdateCity, which looks the city up in the cities repository and passes the coin and daily coin
 * rewards to each of its levels. A city missing from static data is logged on every response but
 * reported to the error handler only once per id for the lifetime of this instance.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.User.Model;
using BB.Features.City.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using XLog;

namespace BB.Features.City
{
    internal class CitiesRepositoryUpdateProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly ICitiesRepository _citiesRepository;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ISilentErrorHandler _errorHandler;
        /// <summary>
        /// Ids already reported as missing, which keeps the error report from repeating.
        /// </summary>
        private readonly List<int> _missingCities = new List<int>();

        public CitiesRepositoryUpdateProcessor(ICitiesRepository citiesRepository,
            IStaticDataRepository staticDataRepository,
            ISilentErrorHandler errorHandler)
        {
            _citiesRepository = citiesRepository;
            _staticDataRepository = staticDataRepository;
            _errorHandler = errorHandler;
        }

        public void Process(CheckUpdatesResponse response)
        {
            var cityData = response.city_data;

            if (cityData is object)
            {
                foreach (var data in cityData)
                {
                    if (!IsLegacySlotCity(data.city_id))
                        UpdateCity(data);
                }
            }
        }

        private void UpdateCity(CityDataDto cityDataDto)
        {
            var cityId = cityDataDto.city_id;

            var city = _citiesRepository.Get(cityId);
            
            // Null means the id is absent from static data, so the entry is skipped without
            // touching any city levels.
            if (city == null)
            {
                var disctionaryMessage = $"City [id = ${cityId}] can not be found in the Static Data";
                
                Log.Warn(disctionaryMessage);
                if (!_missingCities.Contains(cityId))
                {
                    _missingCities.Add(cityId);
                    
                    _errorHandler.Handle(new ReportableError(Errors.StaticDataMissingCityError, disctionaryMessage));
                }
                return;
            }
            

            foreach (var cityLevel in city.CityLevels)
            {
                cityLevel.HandleCoinsReward(cityDataDto.reward_coins);
                cityLevel.HandleDailyCoinsReward(cityDataDto.reward_daily_coins);
            }
        }

        /// <summary>
        /// Cities that have a machines mapping entry count as legacy slot cities and get no reward
        /// update.
        /// </summary>
        private bool IsLegacySlotCity(int cityId)
        {
            return _staticDataRepository.MachinesMapping.ContainsKey(cityId);
        }
                
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CitiesRepositoryUpdateProcessor));
    }
}
