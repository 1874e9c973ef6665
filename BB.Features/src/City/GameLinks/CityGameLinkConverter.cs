/*
 * Turns an incoming game link into a GameLinkAction carrying a city id. For the "city" link the
 * destination string is parsed as the id itself. For any other link the destination names which id
 * stored in the session's deep-link data to use. A non-numeric id or an unknown destination name
 * throws InvalidGameLinkDataReceivedException instead of returning an action.
 */
using BB.Features.City.GameLinks.Models;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.FeaturedSystem.GameLinks.Exceptions;

namespace BB.Features.City.GameLinks
{
    internal class CityGameLinkConverter : IGameLinkConverter
    {
        private readonly GameSession _gameSession;
        
        private const string GeneralLastPlayedCity = "general_last_played_city";
        private const string LastPlayedNotCompletedCity = "last_played_not_completed_city";

        public CityGameLinkConverter(GameSession gameSession)
        {
            _gameSession = gameSession;
        }
        
        public GameLinkAction Convert(string destination, string gameLink)
        {
            if (gameLink == "city")
            {
                // int.TryParse turns "42" into 42 and fails on "abc" or an empty string, which
                // leads to the throw below.
                var result = int.TryParse(destination, out int cityId);
                if (result == false)
                {
                    throw new InvalidGameLinkDataReceivedException("CityId: '" + destination + "' has invalid value.");
                }
                
                return GameLinkAction.Create(new CityLinkActionData(cityId), gameLink);                
            }
            // Any other key, such as "dynamic_city", lands here. The destination picks the session
            // field, so "general_last_played_city" uses GeneralLastPlayedCity.
            switch (destination)
            {
                case LastPlayedNotCompletedCity:
                {
                    int cityId = _gameSession.GameInfo.DeeplinkDataModel.LastPlayedNotCompletedCity;
                    return GameLinkAction.Create(new CityLinkActionData(cityId), gameLink);
                }
                case GeneralLastPlayedCity:
                {
                    int cityId = _gameSession.GameInfo.DeeplinkDataModel.GeneralLastPlayedCity;
                    return GameLinkAction.Create(new CityLinkActionData(cityId), gameLink);
                }
                default:
                    throw new InvalidGameLinkDataReceivedException("Wrong dynamic city type: '" + destination + "'");
            }
        }
    }
}
