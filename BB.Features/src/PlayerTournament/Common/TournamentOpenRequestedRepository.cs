/*
 * Keeps the string ids of tournaments marked as requested to open, in memory and in insertion
 * order.
 */
using System.Collections.Generic;
namespace BB.Features.PlayerTournament.Common
{
    internal class TournamentOpenRequestedRepository : ITournamentOpenRequestedRepository
    {
        private readonly List<string> _tournamentsIds = new List<string>();
        
        public bool Contains(string tournamentId)
        {
            return _tournamentsIds.Contains(tournamentId);
        }

        public void Add(string tournamentId)
        {
            // Add does not check for duplicates, and Remove deletes only the first match.
            _tournamentsIds.Add(tournamentId);
        }

        public IReadOnlyCollection<string> List()
        {
            // Returns the list itself, so the result reflects later Add and Remove calls.
            return _tournamentsIds;
        }

        public void Remove(string tournamentId)
        {
            _tournamentsIds.Remove(tournamentId);
        }
    }
}
