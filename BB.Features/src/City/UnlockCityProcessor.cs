/*
 * Marks a city's early access as purchased in its per-player data and announces the unlock through
 * CityUnlocked.
 */
using System;
using BB.Features.City.Models;

namespace BB.Features.City
{
    /// <summary>
    /// <see cref="IUnlockCityEventDispatcher"/> and <see cref="IUnockCityEventProducer"/> implementation.
    /// </summary>
    public class UnlockCityProcessor : IUnlockCityEventDispatcher, IUnockCityEventProducer
    {
        /// <summary>
        /// <see cref="IUnockCityEventProducer.CityUnlocked"/>
        /// </summary>
        public event Action<int> CityUnlocked = _ => { };

        private readonly ICityDataRepository _cityDataRepository;

        public UnlockCityProcessor(ICityDataRepository cityDataRepository)
        {
            _cityDataRepository = cityDataRepository;
        }

        /// <summary>
        /// <see cref="IUnlockCityEventDispatcher.UnlockCity"/>
        /// </summary>
        public void UnlockCity(int id)
        {
            // Unknown ids change nothing and raise no event.
            if (_cityDataRepository.TryGet(id, out var cityData))
            {
                cityData.IsEarlyAccessPurchased = true;
                // The event starts with an empty handler, so raising it needs no null check. It
                // fires after the flag is set, so handlers see the updated data.
                CityUnlocked(id);
            }
        }
    }
}
