/*
 * Shared parameters for game controllers. The connection settings supply the city id and join
 * details. The city type is converted to the map type used in completion results.
 */
using BB.Features.City.Models;
using BB.Features.Communication.City;

namespace BB.App.Games
{
    public abstract class GameControllerParametersBase
    {
        public readonly CityConnectionSettings CityConnectionSettings;
        public readonly CityType CityType;
        public GameControllerParametersBase(CityConnectionSettings settings, CityType cityType)
        {
            CityConnectionSettings = settings;
            CityType = cityType;
        }
    }
}
