/*
 * Holds the city id of a finished game; SlotsGameInfo extends it with a rewards flag.
 */
namespace BB.App.Games
{
    public class GameInfo
    {
        public int CityId;

        public GameInfo(int cityId)
        {
            CityId = cityId;
        }
    }
}
