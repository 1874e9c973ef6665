/*
 * Builds StarsProgressInfo from a city model, a game session and whether the next city unlocks.
 */
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Stars.Models;

namespace BB.Features.Stars
{
    internal interface IStarsProgressInfoFactory
    {
        StarsProgressInfo Create(CityModel cityModel, GameSession gameSession, bool unlocksNextCity);
    }
}
