/*
 * Holds city connection settings and a bingo game mode together in readonly fields set once by the
 * constructor.
 */
using BB.Features.Communication.City;
using BB.Features.City.Models;

namespace BB.Features.City
{
    public class CityConnectParameters
    {
        public readonly CityConnectionSettings CityConnectionSettings;
        public readonly BingoGameMode GameMode;
        
        public CityConnectParameters(CityConnectionSettings cityConnectionSettings, BingoGameMode gameMode)
        {
            CityConnectionSettings = cityConnectionSettings;
            GameMode = gameMode;
        }
    }
}
