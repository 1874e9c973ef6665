/*
 * Parameters for slot games: wraps the connection settings and fixes the city type to
 * CityType.Slot.
 */
using BB.Features.City.Models;
using BB.Features.Communication.City;

namespace BB.App.Games
{
    public class SlotsGameControllerParameters : GameControllerParametersBase
    {
        public SlotsGameControllerParameters(CityConnectionSettings settings) : base(settings, CityType.Slot)
        {
        }
    }
}
