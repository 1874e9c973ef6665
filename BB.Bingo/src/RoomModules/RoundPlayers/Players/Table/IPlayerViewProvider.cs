/*
 * Disposable cache of player views. UpdateCache refreshes it from a player list, Contains and
 * TryGet read it synchronously, GetAsync returns a view wrapped in an OperationResult, and
 * ClearWinners resets winners.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using Core;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    internal interface IPlayerViewProvider : IDisposable
    {
        void UpdateCache(IReadOnlyList<PlayerModel> players);
        bool Contains(PlayerModel player);
        bool TryGet(PlayerModel player, out IPlayerView view);
        Task<OperationResult<IPlayerView>> GetAsync(PlayerModel player);
        void ClearWinners();
    }
}
