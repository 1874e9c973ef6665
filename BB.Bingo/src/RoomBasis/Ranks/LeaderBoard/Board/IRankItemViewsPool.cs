/*
 * Disposable pool of rank item views: InitPoolAsync prepares it under a cancellation token,
 * TakeFromPool hands out a view for a rank user, and ReturnToPool gives a view back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board
{
    internal interface IRankItemViewsPool : IDisposable
    {
        Task InitPoolAsync(CancellationToken token);

        IRankItemView TakeFromPool(RankUser model);

        void ReturnToPool(IRankItemView rankView);
    }
}
