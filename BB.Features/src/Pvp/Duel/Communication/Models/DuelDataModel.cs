/*
 * Immutable holder for a single game id string.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class DuelDataModel
    {
        public readonly string GameId;

        public DuelDataModel(string gameId)
        {
            GameId = gameId;
        }
    }
}
