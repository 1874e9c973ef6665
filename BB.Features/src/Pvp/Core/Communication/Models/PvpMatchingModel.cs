/*
 * Connection data for one matched game: its id, the access token and the game server address.
 * PvpEventModel.RefundCurrentDuel uses GameId as the refunded game.
 */
namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpMatchingModel
    {
        public readonly string GameId;
        public readonly string AccessToken;
        public readonly string GameServerUrl;

        public PvpMatchingModel(string gameId, string accessToken, string gameServerUrl)
        {
            GameId = gameId;
            AccessToken = accessToken;
            GameServerUrl = gameServerUrl;
        }
    }
}
