/*
 * Carries the city name that the loading screen controllers show.
 */
namespace BB.Bingo.City.Preloader
{
    internal class CityLoaderParameters
    {
        public readonly string CityName;

        public CityLoaderParameters(string cityName)
        {
            CityName = cityName;
        }
    }
}
