/*
 * Keeps a list of city ids whose achievements still need checking. At construction it is seeded
 * with each city whose current tier has every collection item amount above zero, except
 * single-collection cities already completed at that tier. Callers add ids, read the list as an
 * array, and move one city at a time through two marks: MarkAsProcessed records it as the pending
 * city, TryGetUnhandledCity reports it, and MarkAsHandled removes it from the list and clears the
 * pending id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Models.Collections;

namespace BB.Features.ProcessAchievements
{
    internal class CitiesToCheckInventoryFacade : ICitiesToCheckInventoryFacade
    {
        /// <summary>
        /// Sentinel for no pending city; TryGetUnhandledCity returns false while _unhandledCityId
        /// holds it.
        /// </summary>
        private const int DefaultUnhandledCityId = -1;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ICityCompleteChecker _cityCompleteChecker;
        private readonly List<int> _cities;

        private int _unhandledCityId;

        public CitiesToCheckInventoryFacade(ICitiesRepository citiesRepository, Func<int, ICityFacade> cityFacadeFactory,
            ICityCompleteChecker cityCompleteChecker)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _cityCompleteChecker = cityCompleteChecker;
            _cities = new List<int>();

            var cities = citiesRepository.List()
                .Where(IsCityNearCompletion)
                .Select(c => c.Id);

            foreach (var city in cities)
            {
                _cities.Add(city);
            }

            _unhandledCityId = DefaultUnhandledCityId;
        }

        public void Add(int cityId)
        {
            // An id already listed is added a second time only when it is the pending city,
            // because List.Remove in MarkAsHandled drops just one occurrence and the re-added city
            // stays queued.
            if (!_cities.Contains(cityId) || _unhandledCityId == cityId)
            {
                _cities.Add(cityId);
            }
        }

        public int[] GetUnprocessedCities()
        {
            return _cities.ToArray();
        }

        public void MarkAsProcessed(int cityId)
        {
            _unhandledCityId = cityId;
        }

        public bool TryGetUnhandledCity(out int cityId)
        {
            cityId = _unhandledCityId;

            return _unhandledCityId != DefaultUnhandledCityId;
        }

        public void MarkAsHandled(int cityId)
        {
            _cities.Remove(cityId);
            _unhandledCityId = DefaultUnhandledCityId;
        }

        private bool IsCityNearCompletion(CityModel city)
        {
            var cityFacade = _cityFacadeFactory(city.Id);
            var cityTier = cityFacade.TiersInfo.GetCurrentTier();

            // A single-collection city already completed at its current tier is skipped. Otherwise
            // a city qualifies when every item of its current tier has a positive amount, and a
            // tier with no items also qualifies because All returns true on an empty sequence.
            if (!cityFacade.TiersInfo.HasMultipleCollections && _cityCompleteChecker.IsCompleted(city.Id, cityTier.Number))
            {
                return false;
            }

            return cityTier.CollectionItems.All(c => c.Amount > 0);
        }
    }
}
