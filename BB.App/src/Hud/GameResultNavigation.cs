/*
 * Describes where the app should go after a game result, as a small immutable set of flags plus a
 * target city id. Instances come only from the static factories and the shared StayOnMap instance,
 * because every setter is private. Callers read the flags to choose between staying on the map,
 * swapping game controllers, or showing the map before a postcard or a room.
 */
namespace BB.App.Hud
{
    public class GameResultNavigation
    {
        public int TargetCityId { get; private set; }
        public bool ShowMap { get; private set; }
        public bool SwapGameControllers { get; private set; }
        public bool ShowPostcard { get; private set; }
        public bool OpenRoom { get; private set; }

        /// <summary>
        /// True for ShowMapThenGame and ShowMapThenPostcard results. False for StayOnMap, which has
        /// no postcard or room, and for SwapGames, where ShowMap stays false.
        /// </summary>
        public bool ShowMapThenStartGame => ShowMap && (ShowPostcard || OpenRoom);

        public static readonly GameResultNavigation StayOnMap = new GameResultNavigation
        {
            ShowMap = true
        };

        public static GameResultNavigation SwapGames(int cityId)
        {
            return new GameResultNavigation
            {
                TargetCityId       = cityId,
                SwapGameControllers = true
            };
        }

        public static GameResultNavigation ShowMapThenGame(int cityId)
        {
            return new GameResultNavigation
            {
                TargetCityId = cityId,
                ShowMap      = true,
                OpenRoom     = true
            };
        }

        public static GameResultNavigation ShowMapThenPostcard(int cityId)
        {
            return new GameResultNavigation
            {
                TargetCityId = cityId,
                ShowMap      = true,
                ShowPostcard = true,
            };
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}, {10}: {11}",
                      nameof(TargetCityId), TargetCityId,
                      nameof(ShowMap), ShowMap,
                      nameof(SwapGameControllers), SwapGameControllers,
                      nameof(ShowMapThenStartGame), ShowMapThenStartGame,
                      nameof(ShowPostcard), ShowPostcard,
                      nameof(OpenRoom), OpenRoom);
        }
    }
}
