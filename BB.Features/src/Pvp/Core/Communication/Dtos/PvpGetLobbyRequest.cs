/*
 * Lobby request payload, carrying only an id.
 */
using BB.Features.Zuul;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpGetLobbyRequest
    {
        public int id;
    }
}
