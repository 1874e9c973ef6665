/*
 * Maps a finished game's result to a GameResultNavigation, checking city availability only for
 * redirect results; any other result keeps the player on the map.
 */
namespace BB.App.Hud
{
    using BB.App.Games;
    using BB.Features.City;

    internal class GameResultWorkflowManager : IGameResultWorkflowManager
    {
        private readonly ICityAvailabilityProvider _cityAvailabilityProvider;

        public GameResultWorkflowManager(ICityAvailabilityProvider cityAvailabilityProvider)
        {
            _cityAvailabilityProvider = cityAvailabilityProvider;
        }

        public GameResultNavigation GetGameResultNavigation(GameResultBase gameResult)
        {
            if (gameResult is GameRedirectResult redirectResult)
            {
                var cityId = redirectResult.TargetCityId;
                var cityAvailability = _cityAvailabilityProvider.GetCityAvailability(cityId);

                // A locked city or a requested postcard takes precedence over loaded assets. Games
                // are swapped directly only when the city is unlocked, no postcard is asked for
                // and its assets are loaded; otherwise the map and postcard are shown.
                if (cityAvailability.IsLocked || redirectResult.ShouldShowPostcard)
                {
                    return GameResultNavigation.ShowMapThenPostcard(cityId);
                }
                else if (cityAvailability.AreAssetsLoaded)
                {
                    return GameResultNavigation.SwapGames(cityId);
                }
                else
                {
                    return GameResultNavigation.ShowMapThenPostcard(cityId);
                }
            }

            return GameResultNavigation.StayOnMap;
        }
    }
}
