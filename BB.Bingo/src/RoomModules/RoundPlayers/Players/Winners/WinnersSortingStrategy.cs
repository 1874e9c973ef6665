/*
 * Holds the list of winners in the order given by a comparer that the caller supplies, with
 * initial room for PlayersTableCapacity entries. Add inserts through AddSorted and returns its
 * result. IsWinner matches players by Id. RemoveFirst drops the entry at index 0 and reports
 * whether one existed.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Winners
{
    internal class WinnersSortingStrategy : IWinnersSortingStrategy
    {
        private readonly List<PlayerModel> _winners;

        public WinnersSortingStrategy(IRoundPlayersInfoProvider roundPlayersInfoProvider)
        {
            // The capacity only reserves space; the list can still grow beyond it.
            _winners = new List<PlayerModel>(roundPlayersInfoProvider.Config.PlayersTableCapacity);
        }

        public IReadOnlyList<PlayerModel> Winners => _winners;
        public int Count => Winners.Count;
        public PlayerModel this[int index] => _winners[index];

        public bool IsWinner(PlayerModel user)
        {
            // Players are matched by Id, so a different PlayerModel instance with the same Id
            // counts as a winner.
            return _winners.Exists(u => u.Id == user.Id);
        }

        public int Add(PlayerModel user, IComparer<PlayerModel> comparer)
        {
            return _winners.AddSorted(user, comparer);
        }

        public bool RemoveFirst()
        {
            // On an empty list this returns false instead of throwing.
            if (_winners.Any())
            {
                _winners.RemoveAt(0);
                return true;
            }
            return false;
        }

        public void Clear()
        {
            _winners.Clear();
        }
    }
}
