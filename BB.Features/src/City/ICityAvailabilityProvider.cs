/*
 * Answers city availability questions: the previous-level city, the highest bingo unlocked and
 * uncompleted cities, and availability by id.
 */
using BB.Features.City.Models;

namespace BB.Features.City
{
    public interface ICityAvailabilityProvider
    {
        CityModel GetPreviousLevelCity(int targetCityLevel);

        CityModel GetHighestBingoUnlockedCity();

        CityModel GetHighestBingoUncompletedCity();

        CityAvailability GetCityAvailability(int cityId);
    }
}
