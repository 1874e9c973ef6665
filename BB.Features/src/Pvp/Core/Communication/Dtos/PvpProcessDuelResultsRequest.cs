/*
 * Internal request payload that carries a numeric id together with a string game id.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpProcessDuelResultsRequest
    {
        public int id;

        public string gameId;
    }
}
