/*
 * Holds one settable tournament icon item.
 */
namespace BB.Features.PlayerTournament.Icon
{
	public interface IPlayerTournamentIconStorage
	{
		PlayerTournamentIconItemDto IconItem { get; set; }
	}
}
