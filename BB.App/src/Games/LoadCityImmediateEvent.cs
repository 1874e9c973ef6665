/*
 * Event that only carries the connection settings of a city to load; it holds no handling logic.
 */
using BB.Controllers;
using BB.Features.Communication.City;

namespace BB.App.Games
{
    public class LoadCityImmediateEvent : IEvent
    {
        public readonly CityConnectionSettings Settings;

        public LoadCityImmediateEvent(CityConnectionSettings settings)
        {
            Settings = settings;
        }
    }
}
