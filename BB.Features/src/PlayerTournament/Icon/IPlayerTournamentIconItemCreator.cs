/*
 * Builds a dock Item for a tournament from its int and string ids. The timer may be null, and
 * themeId defaults to null.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.PlayerTournament.Icon
{
	public interface IPlayerTournamentIconItemCreator
	{
		Item CreateIconItem(int tournamentId, string stringTournamentId, long? timer, int? themeId = null);
	}
}
