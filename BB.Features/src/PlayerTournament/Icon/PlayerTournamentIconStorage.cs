/*
 * Mutable slot for the current tournament icon, null when no contest run exists.
 */
namespace BB.Features.PlayerTournament.Icon
{
    public class PlayerTournamentIconStorage : IPlayerTournamentIconStorage
    {
        public PlayerTournamentIconItemDto IconItem { get; set; }
    }
}
