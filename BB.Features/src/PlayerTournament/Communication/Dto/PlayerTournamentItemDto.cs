/*
 * A point-earning item type in a city contest run.
 */
using BB.Features.PlayerTournament.Communication.Model;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class PlayerTournamentItemDto
    {
        public PlayerTournamentItemType type;
        public int points;
    }
}
