/*
 * Table model for the round players list. Rows start with the winners held by the sorting
 * strategy, then come the players in _players that the strategy does not count as winners, in
 * comparer order. Each add or remove updates the list or the strategy and then raises the matching
 * row signal. It also resets the cached row count, so RowsCount is worked out again from the
 * winners count plus the non-winner players. Player rows are located by scanning the list and
 * skipping winners.
 */
namespace BB.Bingo.RoomModules.RoundPlayers.Common.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Bingo.RoomModules.RoundPlayers.Players.Winners;
    using BB.Utils;
    using Monosyne.MVC;
    using Index = Monosyne.MVC.Index;

    internal class PlayersTableModel : AbstractTableModel
    {
        /// <summary>
        /// Sentinel for no cached row count; RowsCount then counts the rows afresh.
        /// </summary>
        private const int InitialCount = -1;
        private readonly IWinnersSortingStrategy _winnersStrategy;
        private readonly IComparer<PlayerModel> _comparer = new PlayersComparer();
        /// <summary>
        /// May also hold players that the strategy counts as winners; those are skipped when rows
        /// are mapped.
        /// </summary>
        private readonly List<PlayerModel> _players;

        private int _rowsCount = InitialCount;

        public PlayersTableModel(IWinnersSortingStrategy winnersStrategy, 
                                 IRoundPlayersInfoProvider roundPlayersInfoProvider)
        {
            _winnersStrategy = winnersStrategy;
            // Only the initial capacity comes from the config; the list can grow past it.
            _players = new List<PlayerModel>(roundPlayersInfoProvider.Config.PlayersTableCapacity);
        }

        public override int RowsCount => _rowsCount != InitialCount
                                                ? _rowsCount
                                                : _winnersStrategy.Winners.Count + Players.Count(player => !IsWinner(player));

        public override int ColumnsCount => 1;

        public IReadOnlyList<PlayerModel> Winners => _winnersStrategy.Winners;

        public IReadOnlyList<PlayerModel> Players => _players;

        /// <summary>
        /// Example: with 2 winners and players [A (winner), B, C], row 1 returns the second winner.
        /// Row 3 starts i at 1, skips A, reaches 2 at B and 3 at C, so C is returned. Rows past the
        /// last non-winner return null.
        /// </summary>
        public override object Data(Index index)
        {
            var row = index.Row;
            if (row < _winnersStrategy.Count)
                return _winnersStrategy[row];

            var i = _winnersStrategy.Count - 1;
            foreach (var player in Players)
            {
                if (!IsWinner(player))
                    i++;

                if (i == row)
                    return player;
            }
            
            return null;
        }

        public bool IsWinner(PlayerModel model)
        {
            return _winnersStrategy.IsWinner(model);
        }

        public void AddPlayer(PlayerModel player)
        {
            var index = AddPlayerInternal(player);
            // A duplicate player id gives -1, and no insert is signalled; a winner has no row here.
            if (index >= 0 && !IsWinner(player))
                OnRowsInsertedInternal(RowOf(index));
        }

        public void AddPlayers(IEnumerable<PlayerModel> players)
        {
            foreach (var player in players)
            {
                // Each added player signals its own insert; a duplicate player id is skipped.
                AddPlayer(player);
            }
        }

        public void RemovePlayer(int playerId)
        {
            var index = _players.FindIndex(p => p.Id == playerId);
            if (index >= 0)
            {
                // Table rows are offset by the winners block; a winner has no row here.
                var row = IsWinner(_players[index]) ? -1 : RowOf(index);
                _players.RemoveAt(index);
                if (row >= 0)
                    OnRowRemovedInternal(row, 1);
            }
        }

        /// <summary>
        /// A non-negative index from the strategy is the new row and is signalled as one inserted
        /// row; a negative one is signalled as one row removed at the top.
        /// </summary>
        public int AddWinner(PlayerModel player)
        {
            var index = _winnersStrategy.Add(player, _comparer);
            if (index >= 0)
            {
                OnRowsInsertedInternal(index);
            }
            else
            {
                OnRowRemovedInternal(0, 1);
            }

            return index;
        }

        /// <summary>
        /// Returns the index from the last player added, or -1 for an empty sequence; unlike
        /// AddWinner, a negative result raises no signal.
        /// </summary>
        public int AddWinners(IEnumerable<PlayerModel> players)
        {
            var index = -1;
            foreach (var player in players)
            {
                index = _winnersStrategy.Add(player, _comparer);
                if (index >= 0)
                    OnRowsInsertedInternal(index);
            }

            return index;
        }

        /// <summary>
        /// Stops early once RemoveFirst reports nothing was removed, then raises a single removal
        /// of the rows actually taken from the top, which may be zero.
        /// </summary>
        public void RemoveFirstWinners(int count)
        {
            var removedCount = 0;
            for (var i = 0; i < count; i++)
            {
                if (!_winnersStrategy.RemoveFirst())
                    break;

                removedCount++;
            }

            OnRowRemovedInternal(0, removedCount);
        }

        public void UpdateItem(int index)
        {
            // Signals a data change for the single cell at that index, using it as both the start
            // and the end.
            OnDataChanged(CreateIndex(index), CreateIndex(index), Roles.Data);
        }

        public void ClearWinners()
        {
            // The count is read before Clear, because the removal signal needs the number of rows
            // that were there.
            var count = _winnersStrategy.Count;
            _winnersStrategy.Clear();
            OnRowRemovedInternal(0, count);
        }

        /// <summary>
        /// Returns -1 when a player with the same id is already listed, otherwise the position that
        /// AddSorted gives for the new player.
        /// </summary>
        private int AddPlayerInternal(PlayerModel player)
        {
            var index = -1;
            if (!_players.Exists(p => p.Id == player.Id))
                index = _players.AddSorted(player, _comparer);
            
            return index;
        }

        /// <summary>
        /// Counts the winners block plus each non-winner before the given list index; with 2
        /// winners and players [A (winner), B, C], RowOf(2) is 2 + 1 = 3.
        /// </summary>
        private int RowOf(int index)
        {
            var row = _winnersStrategy.Count;
            for (var i = 0; i < index; i++)
            {
                if (!IsWinner(_players[i]))
                    row++;
            }

            return row;
        }

        private void OnRowsInsertedInternal(int index, int count = 1)
        {
            OnRowsInserted(index, count);
            RefreshTable();
        }

        private void OnRowRemovedInternal(int index, int count)
        {
            OnRowsRemoved(index, count);
            RefreshTable();
        }

        private void RefreshTable()
        {
            _rowsCount = InitialCount;
        }
    }
}
