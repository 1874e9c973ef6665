/*
 * Disposable source of rank item views. It offers asynchronous pool setup, per-user lookups for
 * the table or for recycling, a Try-style table lookup that returns the view through an out
 * parameter, and a winner reset.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board
{
    internal interface IRankItemViewProvider : IDisposable
    {
        Task InitPoolAsync(CancellationToken token);

        bool TryGetForTable(RankUser user, out IRankItemView view);

        IRankItemView GetRankItemForTable(RankUser user);

        IRankItemView GetRankItemForRecycle(RankUser user);

        void ClearWinners();
    }
}
