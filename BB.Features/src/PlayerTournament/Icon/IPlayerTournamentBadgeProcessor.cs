/*
 * Updates or removes a badge from a tournament icon item.
 */
namespace BB.Features.PlayerTournament.Icon
{
	public interface IPlayerTournamentBadgeProcessor
	{
		void Update(PlayerTournamentIconItemDto item);
		void Remove(PlayerTournamentIconItemDto item);
	}
}
