/*
 * Declares an event that carries a city's numeric id when that city is unlocked.
 */
using System;

namespace BB.Features.City
{
    public interface IUnockCityEventProducer
    {
        event Action<int> CityUnlocked;
    }
}
