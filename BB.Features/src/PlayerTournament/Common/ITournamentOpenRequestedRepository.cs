/*
 * A collection of tournament ids with add, remove, membership check and read-only listing.
 */
using System.Collections.Generic;

namespace BB.Features.PlayerTournament.Common
{
	public interface ITournamentOpenRequestedRepository
	{
		bool Contains(string tournamentId);

		void Add(string tournamentId);

		IReadOnlyCollection<string> List();

		void Remove(string tournamentId);
	}
}
